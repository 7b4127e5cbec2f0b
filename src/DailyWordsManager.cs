using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Checks the words spelled in a daily challenge level against its answers.
/// </summary>
public class DailyWordsManager : MonoBehaviour
{
    public static DailyWordsManager Instance;

    [NonSerialized]
    public List<string> answers = new List<string>();
    [NonSerialized]
    public DailyLevelData levelData;
    [NonSerialized]
    public int levelIndex;

    /// <summary>
    /// Words found in this level, each with the points it scored.
    /// </summary>
    private Dictionary<string, int> spelledWords = new Dictionary<string, int>();

    private int score;

    void Awake()
    {
        Instance = this;
    }

    public void SpellTheWord(string ws)
    {
        DailyLevelCondition condition = DailyConfig.GetLevelCompleteCondition(levelIndex);
        // The rule rows are the word lengths the level accepts, in order.
        int row = Array.IndexOf(condition.wordLengthRange, ws.Length.ToString());
        if (row < 0 || !answers.Contains(ws))
        {
            SpellManager.Instance.SpellWrong();
            LettersManager.Instance.SpellWrong();
            AudioManager.Instance.Play(AudioType.EFFECT, AudioClipName.SPELL_WRONG);
            return;
        }
        if (spelledWords.ContainsKey(ws))
        {
            SpellManager.Instance.SpellAlreadyFound();
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("already_found"));
            return;
        }
        int reward = (int)DailyConfig.GetRewardByWordLength(ws.Length);
        spelledWords.Add(ws, reward);
        score += reward;
        SpellManager.Instance.SpellRight();
        LettersManager.Instance.SpellRight();
        DailyPlayHeaderManager.Instance.AddCoinEffect(reward);
        // The row shows the last word found of its length.
        for (int j = 0; j < ws.Length; j++)
        {
            Image letter = DailyPlayRule.Instance.transform.Find("word" + row + "_" + j).GetComponent<Image>();
            letter.sprite = ResourceManager.Instance.GetSprite("Letter/" + ws[j], 1001);
        }
        if (score >= condition.coinNeed)
        {
            FinishLevel();
        }
    }

    /// <summary>
    /// Saves the day and the month's stars, pays the level's reward and shows the win.
    /// </summary>
    private void FinishLevel()
    {
        LettersManager.Instance.touchEnable = false;
        DateTime now = DateTime.Now;
        DailySaved dailySaved = DailyManager.Instance.dailySaved;
        DayData dayData = DailyManager.Instance.GetDaySavedData(now);
        if (dayData == null)
        {
            dayData = new DayData();
            dayData.year = now.Year.ToString();
            dayData.month = now.Month.ToString();
            dayData.day = now.Day.ToString();
            dailySaved.daysData.Add(string.Format("{0}{1:D2}{2:D2}", now.Year, now.Month, now.Day), dayData);
        }
        dayData.finishedCount = levelIndex;
        dayData.starNumber++;
        dayData.words[levelData.levelId] = spelledWords;
        dailySaved.starNumber++;
        DailyManager.Instance.Save();

        int coin = DailyConfig.GetLevelRewardCoin(levelIndex);
        GameManager.Instance.gameSaved.gold += coin;
        GameManager.Instance.Save();
        DailyPlayHeaderManager.Instance.RefreshCoin();
        MissionDataManager.Instance.finishedMission(MissionType.getDailyStar, 1);
        DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.unlockDailyLevels, 1);
        DailyPlayManager.Instance.ShowWin();
    }
}
