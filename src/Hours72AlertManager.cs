/*
 * Shows a 72-hour countdown window. On Awake it writes the current time into the saved game as the
 * start time, saves, and reports the start to the analytics manager. It then redraws the remaining
 * time as HH:MM:SS once per second. The close button stops the tick before closing the window. The
 * rewards button replaces this window with the hours72 window and loads its level tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//冲刺送好礼
public class Hours72AlertManager : MonoBehaviour
{
    public Text countDown;
    private int totalCount;
    private int count = 0;

    void Awake()
    {
        var dateTime = DateTime.Now;
        SingletonBehaviour<GameManager>.Instance.gameSaved.hours72StartTime = dateTime;
        SingletonBehaviour<GameManager>.Instance.Save();
        totalCount = 72 * 3600;
        countDown.text = "72:00:00";
        // The first tick comes one second after Awake, so the initial "72:00:00" text shows for
        // exactly one second.
        InvokeRepeating("ResetCountDown", 1.00f, 1.00f);
        UMengAnalyticesManager.Instance.Hours72Begin(dateTime.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    private void ResetCountDown()
    {
        count++;
        // This splits the remaining seconds into hours, minutes and seconds. For example, at count
        // 1 there are 259199 seconds left, which gives 71 hours, 59 minutes and 59 seconds, shown
        // as 71:59:59.
        int hour = (totalCount - count) / 3600;
        int minute = (totalCount - count - (hour * 3600)) / 60;
        int s = totalCount - count - (hour * 3600) - (minute * 60);
        string timeStr = string.Empty;
        if (hour < 10)
            timeStr += "0";
        timeStr += hour + ":";
        if (minute < 10)
            timeStr += "0";
        timeStr += minute + ":";
        if (s < 10)
            timeStr += "0";
        timeStr += s;
        countDown.text = timeStr;
    }

    public void OnClickCloseButton()
    {
        CancelInvoke("ResetCountDown");
        WindowManager.Instance.CloseWindow(WindowName.hours72Alert);
    }

    public void OnClickRewardsButton()
    {
        Debug.Log("reward");
        WindowManager.Instance.CloseAndOpenWindow(WindowName.hours72Alert, WindowName.hours72);
        Hours72Manager.Instance.LoadUI(Hours72Type.level);

    }
}
