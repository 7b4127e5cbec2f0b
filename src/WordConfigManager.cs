using System;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class WordConfigManager : MonoBehaviour
{
	public Dictionary<string, PackData> packsData;

	public static WordConfigManager Instance;

	void Awake()
	{
		Instance = this;
		LoadCondigData ();
	}
		

	/// <summary>
	/// Builds packs in file order: each "table" row is one level, grouped by ChapterId into packs
	/// numbered 1, 2, ... as first seen.
	/// </summary>
	private void LoadCondigData()
	{
		GameManager gs = GameManager.Instance;

		string path = Resources.Load<TextAsset> ("Config/wordconfig").text;

		SecurityParser parser = new SecurityParser();
		parser.LoadXml(path);
		SecurityElement rootTag = parser.ToXml();
		packsData = new Dictionary<string, PackData> ();
		foreach (SecurityElement packTag in rootTag.Children)
		{
			if (packTag.Tag.Equals("table"))
			{
				LevelData ld = new LevelData ();

				ld.themeName = packTag.Attribute ("ChapterName");
				ld.themeId = packTag.Attribute ("ChapterId");
				ld.levelId = packTag.Attribute ("LevelId");

				ld.levelName = packTag.Attribute ("LevelName");
				ld.letterId = packTag.Attribute ("LettersId");
				ld.answerId = packTag.Attribute ("AnswerId");
				string s1 = packTag.Attribute ("Letters");
				ld.letter = s1.ToLower();
				string s = packTag.Attribute ("Answer");
				s = s.ToLower ();
				// Answers are comma-separated; single-letter answers are logged as config errors
				// but still kept.
				ld.answers = s.Split (',');

				ld.answerNum = ld.answers.Length;
				
				for (int i = 0; i < ld.answers.Length; i++) {
					
					if (ld.answers [i].Length < 2) {
						Debug.LogError (ld.levelId + " , " + s);
					}
				}

				if (packTag.Attribute ("RewardWord") != null && packTag.Attribute ("RewardWord").Length > 0) {
					ld.rewardWord = packTag.Attribute ("RewardWord").Split (',');

					// RewardWord entries are expected to pair one-to-one with answers; a count
					// mismatch is only logged.
					if(ld.answers.Length != ld.rewardWord.Length)
					{
						Debug.LogError (ld.levelId + " , " + s+ " , " + packTag.Attribute ("RewardWord"));
					}
				}
				if (packTag.Attribute ("ExtraWord") != null && packTag.Attribute ("ExtraWord").Length > 0) {
					ld.extraWord = packTag.Attribute ("ExtraWord").Split (',');

				}

				ld.finished = false;
			
				if (packsData.ContainsKey (ld.themeId)) {
					// Level index is 1-based within its pack, in file order. A repeated LevelId in
					// the same pack throws on Add.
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
		// Progress is sized only for an empty save; packs added later do not grow an existing
		// array.
		if (gs.gameSaved.levelProgressInPacks == null||gs.gameSaved.levelProgressInPacks.Length == 0) {
			gs.gameSaved.levelProgressInPacks = new int[packsData.Count];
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

	/// <summary>
	/// Linear scan, since packs are keyed by theme id rather than index; returns null when no pack
	/// matches.
	/// </summary>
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


	/// <summary>
	/// Searches every pack, so LevelIds are assumed unique across packs; the first match wins.
	/// </summary>
	public LevelData GetLevelDataByLevelId(string levelId)
	{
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
