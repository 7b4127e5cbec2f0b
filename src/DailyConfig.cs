/*
 * Holds the daily-challenge tables: fixed reward and level-rule arrays served by static lookups,
 * and a per-instance dictionary of challenges parsed from an XML resource. LoadChallengeConfig
 * must run before GetLevelDataByIndex, since it builds dailysData; DailyManager.Awake calls it on
 * the shared instance. Challenges are keyed by challenge id, and each holds its levels keyed by
 * level id. Both carry 1-based order indexes, which GetLevelDataByIndex searches.
 */
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;

public class DailyConfig {
	private static DailyConfig _DailyConfig;

	/// <summary>
	/// Built by LoadChallengeConfig, which replaces it on every call; null before the first call.
	/// </summary>
	public Dictionary<string, DailyChallengeData> dailysData;

	public DailyConfig () {

	}

	/// <summary>
	/// Creates the shared instance on the first call and returns that same one afterwards.
	/// </summary>
	public static DailyConfig GetInstance () {
		if (_DailyConfig == null) {
			_DailyConfig = new DailyConfig ();
			return _DailyConfig;
		}
		return _DailyConfig;
	}
	/// <summary>
	/// 获取红点奖励的水平坐标
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public static float GetBoxPositionCoin (int index) {
		// Thresholds on the monthly star bar, 1-based: index 1 gives 20 and index 4 gives 80;
		// anything else gives 0.
		int[] points = {20, 40, 60, 80};
		if (index <= 0 || index > points.Length) {
			return 0;
		}
		return points [index - 1];
	}
	/// <summary>
	/// 获取盲盒的奖励
	/// </summary>
	/// <returns></returns>
	public static float GetBoxReward (int index) {
		// Unlike GetBoxPositionCoin this is 0-based: index 0 gives 10 and index 3 gives 40; out of
		// range gives 0.
		int[] boxRewards = {10, 20, 30, 40};
		if (index < 0 || index >= boxRewards.Length) {
			return 0; 
		}
		return boxRewards [index];
	}
	/// <summary>
	/// 根据单词的长度获取每个单词的奖励
	/// </summary>
	/// <returns></returns>
	public static float GetRewardByWordLength (int wordLength) {
		// Word lengths 2 to 7 map to offsets 0 to 5, so a 4-letter word gives lengthRewards[2] =
		// 25; lengths below 2 or above 7 give 0.
		int[] lengthRewards = {15, 20, 25, 35, 55, 75};
		if (wordLength < 2 || wordLength >= lengthRewards.Length + 2) {
			return 0;
		}
		return lengthRewards [wordLength - 2];
	}
	/// <summary>
	/// 关卡完成奖励
	/// </summary>
	/// <returns></returns>
	public static int GetLevelRewardCoin (int levelIndex) {
		// 1-based: level 1 gives 20 and level 5 gives 80; anything else gives 0.
		int [] levelRewards = {20, 30, 60, 70, 80};
		if (levelIndex <= 0 || levelIndex > levelRewards.Length) {
			return 0;
		}
		return levelRewards [levelIndex - 1];
	}
	/// <summary>
	/// 获取每关的完成条件
	/// </summary>
	/// <returns></returns>
	public static DailyLevelCondition GetLevelCompleteCondition (int levelIndex) {
		// The three arrays are read in parallel by level. Level 3, for example, yields 5 letters,
		// 80 coins needed and word lengths "3", "4", "5"; any level outside 1 to 5 returns null.
		int[] letterNumber = {4, 4, 5, 6, 7};
		int[] coinNeed = {45, 60, 80, 120, 160};
		string[] wordLengths = {"2,3,4", "2,3,4", "3,4,5", "4,5,6", "4,5,6,7"};
		if (levelIndex <= 0 || levelIndex > letterNumber.Length) {
			return null;
		}
		return new DailyLevelCondition {
			letterNumber = letterNumber [levelIndex - 1],
			coinNeed = coinNeed[levelIndex - 1],
			wordLengthRange = wordLengths[levelIndex - 1].Split (',')
		};
	}

	// 加载词库
	public void LoadChallengeConfig () {
		// Each "table" child of the root is one level row. Rows sharing a DailyChallengeId are
		// grouped into one challenge, whose theme and letters come from its first row.
		string rawXML = Resources.Load<TextAsset> ("Config/dailychallengeconfig").text;
		Mono.Xml.SecurityParser _SecurityParser = new Mono.Xml.SecurityParser ();
		_SecurityParser.LoadXml (rawXML);
		SecurityElement _SecurityElement = _SecurityParser.ToXml ();
		dailysData = new Dictionary<string, DailyChallengeData> ();
		foreach (SecurityElement _Element in _SecurityElement.Children) {
			if (_Element.Tag.Equals ("table")) {
				DailyLevelData levelData = new DailyLevelData {
					challengeName = _Element.Attribute ("DailyChallengeName"),
					challengeId = _Element.Attribute ("DailyChallengeId"),
					levelId = _Element.Attribute ("DailyChallengeLevelId"),
					levelName = _Element.Attribute ("DailyChallengeLevelName"),
					letterId = _Element.Attribute ("DailyChallengeLettersId"),
					letter = _Element.Attribute ("DailyChallengeLetters"),
					answerId = _Element.Attribute ("DailyChallengeAnswerId"),
				};
				// Answers are comma separated; answerNum is the number of pieces after the split.
				string _answer = _Element.Attribute ("Answer");
				levelData.answers = _answer.Split (',');
				levelData.answerNum = levelData.answers.Length;
				levelData.finished = false;
				// A level's index is its 1-based position within its challenge, e.g. the third row
				// of a challenge gets 3. A repeated level id within one challenge makes
				// Dictionary.Add throw.
				if (dailysData.ContainsKey(levelData.challengeId)) {
					levelData.index = dailysData [levelData.challengeId].levelsData.Count + 1;
					dailysData [levelData.challengeId].levelsData.Add (levelData.levelId, levelData);
				} else {
					levelData.index = 1;
					// A challenge's index is the 1-based order in which its id first appears.
					DailyChallengeData challengeData = new DailyChallengeData {
						index = dailysData.Count + 1,
						theme = levelData.challengeName,
						themeId = levelData.challengeId,
						letter = levelData.letter,
						finished = false,
						levelsData = new Dictionary<string, DailyLevelData>()
					};
					challengeData.levelsData.Add (levelData.levelId, levelData);
					dailysData.Add (levelData.challengeId, challengeData);
				}
				// packIndex is the number of distinct challenges seen so far. It equals the row's
				// own challenge index when each challenge's rows are contiguous.
				levelData.packIndex = dailysData.Count;
			}
		}
	}

	/// <summary>
	/// dayIndex is 0-based days since start and is clamped, so days past the last challenge reuse
	/// it: with 3 challenges, dayIndex 5 becomes 2 and finds the challenge with index 3. levelIndex
	/// is 1-based, and null is returned when nothing matches. Both lookups are linear scans over
	/// the dictionaries.
	/// </summary>
	public DailyLevelData GetLevelDataByIndex (int dayIndex, int levelIndex) {
		dayIndex = dayIndex >= dailysData.Count ? dailysData.Count - 1 : dayIndex;
		foreach (KeyValuePair<string, DailyChallengeData> _keyValuePair in dailysData) {
			if (_keyValuePair.Value.index == dayIndex + 1) {
				foreach (KeyValuePair<string, DailyLevelData> _kp in _keyValuePair.Value.levelsData) {
					if (_kp.Value.index == levelIndex) {
						return _kp.Value;
					}
				}
			}
		}
		return null;
	}

	

}

/// <summary>
/// One challenge pack: its 1-based order, theme name and id, letter set, and its levels keyed by
/// level id.
/// </summary>
public class DailyChallengeData {
	public int index;
	public bool finished;
	public string theme;
	public string themeId;
	public string letter;
	public Dictionary<string, DailyLevelData> levelsData;
}

/// <summary>
/// One level row from the XML, with its 1-based order in the challenge and its answer words split
/// out.
/// </summary>
public class DailyLevelData {
	public int index;
	public int packIndex;
	public bool finished;
	public string challengeName;
	public string challengeId;
	public string levelId;
	public string levelName;
	public string letterId;
	public string letter;
	public string answerId;
	public int answerNum;
	public string[] answers;
}
