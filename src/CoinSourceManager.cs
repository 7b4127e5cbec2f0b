/*
 * Runs the coin-source hub window. On Awake it registers itself, shows the 72-hour offer buttons
 * while that offer is running, and lights red dots for daily sign-in, daily tasks and quests.
 * OnClickSourceButton routes each entry button by its GameObject name, mostly by closing this
 * window and opening another. The daily challenge needs more than five finished levels and is
 * reached through a curtain transition. Closing runs the optional callBack that the opener
 * assigned.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoinSourceManager : MonoBehaviour
{
    public static CoinSourceManager Instance;
    public Action callBack;
    void Awake()
    {
        Instance = this;
		
		var gameSaved = GameManager.Instance.gameSaved;
		// A start time before 2018, such as an unset default DateTime, means the offer never
		// began, and its buttons stay as the scene left them.
		if(gameSaved.hours72StartTime.Year >= 2018){  
			TimeSpan ts = DateTime.Now.Subtract(gameSaved.hours72StartTime);
			// Days counts whole elapsed days, so the buttons show only during the first 72 hours;
			// at 72 hours Days becomes 3.
			if(ts.Days < 3){
				//72小时
				transform.Find("ButtonHours72Level").gameObject.SetActive(true);
				transform.Find("ButtonHours72Pay").gameObject.SetActive(true);
				transform.Find("ButtonHours72Level/ImageRed").gameObject.SetActive(Hours72DataManager.Instance.CheckHours72Level());
				transform.Find("ButtonHours72Pay/ImageRed").gameObject.SetActive(Hours72DataManager.Instance.CheckHours72Shop());
			}
		}
		CheckSchedule();
        UMengAnalyticesManager.Instance.CoinSource();
    }

    void CheckSchedule(){
        DateTime dateToday = DateTime.Now;
        // Sign-in data is stored as JSON under this PlayerPrefs key. With no key at all nothing
        // was ever signed, so the dot shows.
        string key = "sign_saved_data_key";
        if(PlayerPrefs.HasKey(key)){
            string json = PlayerPrefs.GetString(key);
            SignDataSave signData = JsonMapper.ToObject<SignDataSave>(json);
            int todayIndex = TimeFunc.GetSubtractDays(dateToday.Subtract(signData.startTime));

            // Day 0 is raised to 1 so the value works as a 1-based index into signInfo. The length
            // test comes first in the condition so signInfo is never read past its end; for
            // example, day 8 with 7 entries lights the dot without indexing.
            todayIndex = (todayIndex == 0) ? 1 : todayIndex;
            Debug.Log("todayIndex: " + todayIndex + ", totalSignDays: " + signData.totalSignDays + " ,data: " + json);
            // A red dot shows when today is not signed or the day index is past the signed-day
            // total, meaning a missed day can still be made up.
            // Past the saved cycle's last day a new cycle waits to be signed.
            if(todayIndex > signData.signInfo.Length || signData.signInfo[todayIndex - 1] != 1 || (todayIndex  > signData.totalSignDays)){
                Debug.Log("未签到或者存在补签，显示红点。");
                transform.Find("ButtonDailyGift/ImageRed").gameObject.SetActive(true);
            }
        }else{
            transform.Find("ButtonDailyGift/ImageRed").gameObject.SetActive(true);
        }


        //check daily task
        transform.Find("ButtonDailyTask/ImageRed").gameObject.SetActive(DailyTaskDataManager.Instance.CheckDailyTask());
        //check mission
        transform.Find("ButtonQuest/ImageRed").gameObject.SetActive(MissionDataManager.Instance.CheckMission());
    }

    public void OnClickSourceButton(ButtonManager btn)
    {
        // Every click is logged with the button name before routing. Renaming a button in the
        // scene changes both the log and which branch runs, and an unmatched name is only logged.
        UMengAnalyticesManager.Instance.CoinSource(btn.name);
        if (btn.name == "ButtonDailyChallenge")
        {
            // Five or fewer finished levels only shows a tip; the challenge opens from the sixth.
            if (GameManager.Instance.gameSaved.finishLevelsCount <= 5)
            {
                WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("daily_open_tip"));
               
            }
            else
            {
                // The daily play screen is already showing, so closing this window is enough.
                if(DailyPlayManager.Instance != null && DailyPlayManager.Instance.gameObject.activeSelf){
                    WindowManager.Instance.CloseWindow(WindowName.coinSource);
                    return;
                }
                // In the curtain callback: in the login scene the view moves forward to the login
                // root and opens the daily window; anywhere else the Game scene is loaded.
                CutscenesManager.Instance.ShowCurtain(() =>
                {
                    WindowManager.Instance.CloseImmediately(WindowName.coinSource);
                    if (LoginManager.Instance != null && LoginManager.Instance.gameObject.activeSelf)
                    {
                        ViewTransition.Instance.ForwardTo(LoginManager.Instance.transform as RectTransform);
                        DailyChallengeManager.Instance.OpenWindow(DailyName.daily);
                    }
                    else
                    {
                        SceneManager.LoadScene("Game");
                    }
                });
            }
        }else if(btn.name == "ButtonQuest"){
            WindowManager.Instance.CloseAndOpenWindow(WindowName.coinSource,WindowName.mission);
        }else if(btn.name == "ButtonDailyTask"){
            WindowManager.Instance.CloseAndOpenWindow(WindowName.coinSource,WindowName.dailyTask);
        }else if(btn.name == "ButtonDailyGift"){
            WindowManager.Instance.CloseAndOpenWindow(WindowName.coinSource,WindowName.sign);
        }else if(btn.name == "ButtonHours72Level"){
            WindowManager.Instance.CloseAndOpenWindow(WindowName.coinSource,WindowName.hours72);
		    // Both 72-hour buttons open the same window, then choose which tab LoadUI shows once
		    // it is open.
		    Hours72Manager.Instance.LoadUI(Hours72Type.level);
        }else if(btn.name == "ButtonHours72Pay"){
            WindowManager.Instance.CloseAndOpenWindow(WindowName.coinSource,WindowName.hours72);
		    Hours72Manager.Instance.LoadUI(Hours72Type.coin);
		}
    }

    public void OnClickCloseButton()
    {
        UMengAnalyticesManager.Instance.CoinSourceClose();
        WindowManager.Instance.CloseImmediately(WindowName.coinSource);
        // Runs after this window has closed.
        if(callBack != null){
            callBack();
        }
    }
}
