/*
 * Loads the crossword level table from the Config/cross text resource at Start and builds
 * packsData, a map from chapter id to pack, where each pack holds its levels keyed by level id.
 * Each "table" row becomes one level, with its answers read from numbered AnswerN attributes, and
 * rows that share a ChapterId are grouped into one pack. Packs and levels get 1-based indices in
 * the order their rows appear. After parsing, Start writes the total level count into the shared
 * GameManager save and resizes the per-pack progress array to the pack count. The lookup methods
 * read packsData, so they return useful results only after Start has run.
 */
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One word placed in a level: its order among the level's answers, the word itself, its
/// coordinates from the config, and its direction.
/// </summary>
public struct Answer
{
    /// <summary>
    /// 0-based and gapless among accepted answers, because it is taken from answers.Count just
    /// before the word is added, and skipped entries never reach the dictionary.
    /// </summary>
    public int index;
    public string answer;
    public int x, y;
    public AnswerDirection direction;
    public Answer(int index, string _answer, int _x, int _y, string dir)
    {
        this.index = index;
        this.answer = _answer;
        this.x = _x;
        this.y = _y;
        // Only an exact "A" maps to left_right; any other value, including "a" or null, becomes
        // top_bottom.
        this.direction = dir == "A" ? AnswerDirection.left_right : AnswerDirection.top_bottom;
    }
}

/** 每一关的配置 **/
public class PlayNewLevelData
{
    /// <summary>
    /// 1-based position within its pack in config order, so the third row of a chapter gets 3.
    /// </summary>
    public int index;
    public int packIndex;
    public bool finished;
    public string themeName;
    public string themeId;
    public string levelId;
    public string levelName;
    public string letter;
    /// <summary>
    /// Equals answers.Count once parsing ends, because it is raised only next to each successful
    /// Add.
    /// </summary>
    public int answerNum;
    /// <summary>
    /// Stays null when the ExtraWord attribute is absent or empty.
    /// </summary>
    public string[] extraWord;
    /// <summary>
    /// Keyed by the word, so the same word cannot appear twice in one level.
    /// </summary>
    public Dictionary<string, Answer> answers = new Dictionary<string, Answer>();
}

/** 每个包里关卡的配置 **/
public class PlayNewPackData
{
    /// <summary>
    /// 1-based order in which the chapter id first appears in the config.
    /// </summary>
    public int index;
    public bool finished;
    public string theme;
    public string themeId;
    /// <summary>
    /// Copied from the level that created the pack, which is the pack's first row.
    /// </summary>
    public string letter;
    public Dictionary<string, PlayNewLevelData> levelsData;
}

public class PlayNewConfigManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can reach the config from Start onward; a second instance
    /// would replace it.
    /// </summary>
    public static PlayNewConfigManager Instance;

    /** 所有包内的数据 **/
    public Dictionary<string, PlayNewPackData> packsData;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Needs GameManager.Instance and its save to exist before this runs.
    /// </summary>
    void Start()
    {
        GameSave gameSaved = GameManager.Instance.gameSaved;

        TextAsset text = Resources.Load<TextAsset>("Config/cross");
        string xmlText = text.text;

        SecurityParser sp = new SecurityParser();
        sp.LoadXml(xmlText);

        SecurityElement root = sp.ToXml();
        packsData = new Dictionary<string, PlayNewPackData>();
        int totalLevelsCount = 0;
        // Only children tagged "table" are read; any other child is ignored and does not count as
        // a level.
        foreach (SecurityElement element in root.Children)
        {
            // because of unknow error in XmlDocument,using securityparser to read xml game data
            if (element.Tag.Equals("table"))
            {
                PlayNewLevelData levelData = new PlayNewLevelData();
                levelData.themeName = element.Attribute("Chapter");
                levelData.themeId = element.Attribute("ChapterId");
                levelData.levelId = element.Attribute("LevelId");
                levelData.levelName = element.Attribute("Level");
                string letter = element.Attribute("Letters");
                levelData.letter = letter.ToLower();

                // Reads Answer1 up to Answer98 in turn and stops at the first missing or empty
                // one, so with Answer1, Answer2 and Answer4 present only two are read.
                for (int i = 1; i < 99; i++)
                {
                    string answerName = "Answer" + i.ToString();
                    if (element.Attribute(answerName) != null && element.Attribute(answerName).Length > 0)
                    {
                        string answerStr = element.Attribute(answerName);
                        // Each entry has the form word,x,y,dir; for example "cat,2,3,A" gives the
                        // word cat at 2,3 running left_right.
                        string[] answerInfo = answerStr.Split(',');
                        if (answerInfo.Length != 4)
                        {
                            Debug.LogError("答案配表出错，长度有问题" + levelData.levelId);
                            // A malformed entry is skipped, but the loop goes on to the next
                            // number instead of stopping.
                            continue;
                        }
                        Answer answer = new Answer(levelData.answers.Count, answerInfo[0], int.Parse(answerInfo[1]), int.Parse(answerInfo[2]), answerInfo[3]);
                        // A duplicate word is logged and skipped.
                        if (levelData.answers.ContainsKey(answerInfo[0]))
                        {
                            Debug.LogError(levelData.themeId + " , " + answerInfo[0]);
                            continue;
                        }
                        levelData.answers.Add(answerInfo[0], answer);
                        levelData.answerNum++;
                    }
                    else
                    {
                        break;
                    }
                }

                // Compares every ordered pair, so one clash between two words is logged twice; the
                // check only logs and both words stay in the level.
                foreach (KeyValuePair<string, Answer> answerkvp in levelData.answers)
                {
                    foreach (KeyValuePair<string, Answer> answerkvp2 in levelData.answers)
                    {
                        if (answerkvp.Key == answerkvp2.Key)
                        {
                            // 跳过自身比较
                            continue;
                        }
                        if (answerkvp.Value.x == answerkvp2.Value.x
                            && answerkvp.Value.y == answerkvp2.Value.y
                            && answerkvp.Value.direction == answerkvp2.Value.direction)
                        {
                            Debug.LogError("答案配表出错，有相同位置的单词" + levelData.levelId);
                        }

                    }
                }

                if (element.Attribute("ExtraWord") != null && element.Attribute("ExtraWord").Length > 0)
                {
                    levelData.extraWord = element.Attribute("ExtraWord").Split(',');
                }

                levelData.finished = false;
                // The level index is the pack's level count after earlier rows, plus 1, so levels
                // are numbered in the order their rows appear.
                if (packsData.ContainsKey(levelData.themeId))
                {
                    levelData.index = packsData[levelData.themeId].levelsData.Count + 1;
                    packsData[levelData.themeId].levelsData.Add(levelData.levelId, levelData);
                }
                else
                {
                    levelData.index = 1;
                    PlayNewPackData packData = new PlayNewPackData();
                    // Pack indices follow first appearance; the third distinct chapter id gets 3.
                    packData.index = packsData.Count + 1;
                    packData.theme = levelData.themeName;
                    packData.themeId = levelData.themeId;
                    packData.letter = levelData.letter;
                    packData.finished = false;
                    packData.levelsData = new Dictionary<string, PlayNewLevelData>();
                    packData.levelsData.Add(levelData.levelId, levelData);
                    packsData.Add(packData.themeId, packData);
                }
                // Read after both branches so the level gets its pack's index whether the pack is
                // new or existing.
                levelData.packIndex = packsData[levelData.themeId].index;
                totalLevelsCount++;
            }
        }
        // Counts every table row across all packs.
        gameSaved.playNewTotalLevelsCount = totalLevelsCount;

        // @id 读取本地存储的，没有就初始化
        if (gameSaved.playNewLevelProgressInPacks == null || gameSaved.playNewLevelProgressInPacks.Length == 0)
        {
            gameSaved.playNewLevelProgressInPacks = new int[packsData.Count];
        }
        // @id 新旧存档不一样，将旧存档进度存上赋值到新存档
        else if (gameSaved.playNewLevelProgressInPacks.Length != packsData.Count)
        {
            // The old values are copied out first, because the next line replaces the saved array.
            int[] playNewLevelProgressInPacksArray = new int[gameSaved.playNewLevelProgressInPacks.Length];
            gameSaved.playNewLevelProgressInPacks.CopyTo(playNewLevelProgressInPacksArray, 0);
            gameSaved.playNewLevelProgressInPacks = new int[packsData.Count];
            // @id old progress
            // Slot i is the pack with index i + 1; packs the config no longer has are dropped.
            for (int i = 0; i < playNewLevelProgressInPacksArray.Length && i < packsData.Count; i++)
            {
                int total = GetPackDataByIndex(i + 1).levelsData.Count;
                // Old progress is capped at the pack's current level count; saved 12 on a pack
                // that now has 10 levels becomes 10. Slots past the old length stay 0.
                gameSaved.playNewLevelProgressInPacks[i] = total < playNewLevelProgressInPacksArray[i] ? total : playNewLevelProgressInPacksArray[i];
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown chapter id.
    /// </summary>
    public PlayNewPackData GetPackData(string themeId)
    {
        if (packsData.ContainsKey(themeId))
        {
            PlayNewPackData packData;
            packsData.TryGetValue(themeId, out packData);
            return packData;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Linear scan over packs; returns null when no pack has that index, such as 0 or anything
    /// above the pack count.
    /// </summary>
    public PlayNewPackData GetPackDataByIndex(int packIndex)
    {
        foreach (KeyValuePair<string, PlayNewPackData> packDataKVP in packsData)
        {
            if (packDataKVP.Value.index == packIndex)
            {
                return packDataKVP.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when either the pack or the level inside it is missing.
    /// </summary>
    public PlayNewLevelData GetLevelData(string themeId, string levelId)
    {
        if (packsData.ContainsKey(themeId) && packsData[themeId].levelsData.ContainsKey(levelId))
        {
            PlayNewLevelData levelData;
            packsData[themeId].levelsData.TryGetValue(levelId, out levelData);
            return levelData;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Both indices are 1-based; it scans packs and then that pack's levels, returning null when
    /// there is no match.
    /// </summary>
    public PlayNewLevelData GetLevelDataByIndex(int packIndex, int levelIndex)
    {
        foreach (KeyValuePair<string, PlayNewPackData> packDataKVP in packsData)
        {
            if (packDataKVP.Value.index == packIndex)
            {
                foreach (KeyValuePair<string, PlayNewLevelData> levelDataKVP in packDataKVP.Value.levelsData)
                {
                    if (levelDataKVP.Value.index == levelIndex)
                    {
                        return levelDataKVP.Value;
                    }
                }
            }
        }

        return null;
    }
}
