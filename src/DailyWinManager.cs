using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The DailyWin window: goes on to the day's next level, or back to the Daily window after the fifth.
/// </summary>
public class DailyWinManager : MonoBehaviour
{
    void Awake()
    {
        transform.Find("TextTip").GetComponent<Text>().text = LanguageManager.Instance.GetString("tap_to_continue");
    }

    public void OnClickContinueButton()
    {
        DayData dayData = DailyManager.Instance.GetDaySavedData(DateTime.Now);
        string next = dayData != null && dayData.finishedCount >= 5 ? DailyName.daily : DailyName.dailyPlay;
        DailyChallengeManager.Instance.CloseAndOpenWindow(DailyName.dailyWin, next);
    }
}
