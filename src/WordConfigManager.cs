/*
 * Loads the word puzzle configuration in Awake and serves lookups on it. Each table element of
 * Config/wordconfig is one level. Levels are grouped into packs by ChapterId, with packs numbered
 * from 1 in order of first appearance and levels numbered from 1 within their pack. Lookups by id
 * use the dictionaries directly, while lookups by index or by level id alone scan them.
 * GameManager.Instance and its save must exist before this Awake runs.
 */
using System;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class WordConfigManager : MonoBehaviour
{
	/// <summary>
	/// Keyed by ChapterId. Each pack's levels are keyed by LevelId.
	/// </summary>
	public Dictionary<string, PackData> packsData;

	public static WordConfigManager Instance;

	void Awake()
	{
		Instance = this;
		LoadCondigData ();
	}
		

	private void LoadCondigData()
	{
		GameManager gameManager = GameManager.Instance;

		string xmlText = Resources.Load<TextAsset> ("Config/wordconfig").text;

		SecurityParser parser = new SecurityParser();
		parser.LoadXml(xmlText);
		SecurityElement rootTag = parser.ToXml();
		packsData = new Dictionary<string, PackData> ();
		foreach (SecurityElement element in rootTag.Children)
		{
			if (element.Tag.Equals("table"))
			{
				LevelData ld = new LevelData ();

				ld.themeName = element.Attribute ("ChapterName");
				ld.themeId = element.Attribute ("ChapterId");
				ld.levelId = element.Attribute ("LevelId");

				ld.levelName = element.Attribute ("LevelName");
				ld.letterId = element.Attribute ("LettersId");
				ld.answerId = element.Attribute ("AnswerId");
				string letter = element.Attribute ("Letters");
				// Letters and Answer must be present, since both are lowercased without a null
				// check. Answers are split on commas.
				ld.letter = letter.ToLower();
				string answerStr = element.Attribute ("Answer");
				answerStr = answerStr.ToLower ();
				ld.answers = answerStr.Split (',');

				ld.answerNum = ld.answers.Length;
				
				for (int i = 0; i < ld.answers.Length; i++) {
					
					// Answers shorter than two letters, and reward-word counts that differ from
					// the answer count, are only logged, not rejected.
					if (ld.answers [i].Length < 2) {
						Debug.LogError (ld.levelId + " , " + answerStr);
					}
				}

				if (element.Attribute ("RewardWord") != null && element.Attribute ("RewardWord").Length > 0) {
					ld.rewardWord = element.Attribute ("RewardWord").Split (',');

					if(ld.answers.Length != ld.rewardWord.Length)
					{
						Debug.LogError (ld.levelId + " , " + answerStr+ " , " + element.Attribute ("RewardWord"));
					}
				}
				if (element.Attribute ("ExtraWord") != null && element.Attribute ("ExtraWord").Length > 0) {
					ld.extraWord = element.Attribute ("ExtraWord").Split (',');

				}

				ld.finished = false;
			
				if (packsData.ContainsKey (ld.themeId)) {
					// Indexes follow file order, so the third table of a chapter gets index 3. A
					// repeated LevelId within one chapter makes Add throw.
					ld.index = packsData [ld.themeId].levelsData.Count + 1;

					packsData [ld.themeId].levelsData.Add (ld.levelId, ld);
				} else {
					ld.index = 1;

					PackData pd = new PackData ();
					pd.index = packsData.Count + 1;
					pd.theme = ld.themeName;
					pd.themeId = ld.themeId;
					// A pack takes its letters from its first level.
					pd.letter = ld.letter;
					pd.finished = false;
					pd.levelsData = new Dictionary<string, LevelData> ();
					pd.levelsData.Add (ld.levelId, ld);
					packsData.Add (ld.themeId, pd);
				}


				ld.packIndex = packsData [ld.themeId].index;

			}
		}
		// A progress array sized to the pack count is created only when the save has none. An
		// existing array keeps its length.
		if (gameManager.gameSaved.levelProgressInPacks == null||gameManager.gameSaved.levelProgressInPacks.Length == 0) {
			gameManager.gameSaved.levelProgressInPacks = new int[packsData.Count];
		}

	}

	public PackData GetPackData(string themeId)
	{
		if (packsData.ContainsKey (themeId)) {
			PackData value;
			packsData.TryGetValue (themeId,out value);
			return value;
		}
		return null;
	}

	public PackData GetPackDataByIndex(int packIndex)
	{
		foreach (KeyValuePair<string,PackData> kvp in packsData) {
			if (kvp.Value.index == packIndex) {
				return kvp.Value;
			}

		}
		return null;
	}

	public LevelData GetLevelData(string themeId, string levelId)
	{
		if (packsData.ContainsKey (themeId) && packsData[themeId].levelsData.ContainsKey (levelId)) {
			LevelData value;
			packsData [themeId].levelsData.TryGetValue (levelId,out value);
			return value;
		}
		return null;
	}

	public LevelData GetLevelDataByIndex(int packIndex,int levelIndex)
	{
		// Returns null when either index is unknown. Both indexes are 1-based.
		foreach (KeyValuePair<string,PackData> kvp in packsData) {
			if (kvp.Value.index == packIndex) {
				foreach (KeyValuePair<string,LevelData> levelKvp in kvp.Value.levelsData) {
					if (levelKvp.Value.index == levelIndex) {
						return levelKvp.Value;
					}
				}
			}

		}
		return null;
	}


	public LevelData GetLevelDataByLevelId(string levelId)
	{
		// The same LevelId may appear in several packs. The first match in dictionary enumeration
		// order is returned.
		foreach (KeyValuePair<string,PackData> kvp in packsData) {
			foreach (KeyValuePair<string,LevelData> levelKvp in kvp.Value.levelsData) {
				if (levelId == levelKvp.Key) {
					return levelKvp.Value;
				}
			}
		}
		return null;
	}
		
}
