/*
 * Owns the player's daily-challenge save and the daily screen's buttons. Awake loads the challenge
 * XML through DailyConfig and then restores DailySaved from PlayerPrefs, so both are set when
 * Awake ends. The calendar uses GetDaySavedData and PlayButtonState to show a chosen day's state.
 * Save serializes the whole DailySaved as JSON under one key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using RSG;
using LitJson;

public class DailyManager : MonoBehaviour {
	public static DailyManager Instance;
	private const string SAVED_DATA_KEY = "daily_saved_data_key";

	public DailySaved dailySaved = new DailySaved ();

	void Awake () {
		Instance = this;
		DailyConfig.GetInstance ().LoadChallengeConfig ();
		Load ();
	}

	// Use this for initialization
	void Start () {
		// 标题
		transform.Find("ImageTitleBg/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString ("daily_title");
		
	}

	/// <summary>
	/// Save this game.
	/// </summary>
	public void Save () {
		// writeTime is stamped before serializing, so Load can tell in which month the data was
		// last written.
		dailySaved.writeTime = DateTime.Now;
		string dataJson = JsonMapper.ToJson (dailySaved);
		PlayerPrefs.SetString (SAVED_DATA_KEY, dataJson);
		DebugManager.DebugLog (
			ClassName.DailyManager,
			string.Format (
				"save data：{0}", dataJson
			),
			DebugType.Log
		);
	}

	/// <summary>
	/// Load this game.
	/// </summary>
	public void Load () {
		Request.Get (
			new DailyParams (GameManager.Instance.gameSaved.uid),
			null
		).Then (
			(JsonData res) => {
				
			}
		).Catch (
			(Exception error) => {
				Debug.LogError(error);
			}
		);
		string dataJson = PlayerPrefs.GetString (SAVED_DATA_KEY);
		// With no saved JSON yet, the start date becomes now and the day map starts empty, and
		// both are written at once.
		if (dataJson == null || dataJson.Length == 0) {
			// 初始化数据
			dailySaved.startDate = DateTime.Now;
			dailySaved.daysData = new Dictionary<string, DayData> ();
			Save ();
			return;
		}
		dailySaved = JsonMapper.ToObject<DailySaved> (dataJson);
		// Stars and claimed boxes are monthly. When the last write was in another month or year,
		// they reset to 0 and to four zero entries, while startDate and daysData are kept.
		if (dailySaved.writeTime.Month != DateTime.Now.Month || dailySaved.writeTime.Year != DateTime.Now.Year) {
			// 新的一月
			dailySaved.starNumber = 0;
			dailySaved.receiveStar = new int[4];
			Save ();
		}
		DebugManager.DebugLog (
			ClassName.DailyManager,
			string.Format (
				"load data：{0}", dataJson
			),
			DebugType.Log
		);
	}

	/// <summary>
	/// 根据时间加载收尝试记录
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public DayData GetDaySavedData (DateTime time) {
		// Keys are the year followed by a two-digit month and day, so month 3, day 7 ends in
		// "0307". TryGetValue leaves dayData null when the day has no record.
		System.String key = string.Format ("{0}{1:D2}{2:D2}", time.Year, time.Month, time.Day);
		DayData dayData;
		dailySaved.daysData.TryGetValue (key, out dayData);
		return dayData;
	}

	/// <summary>
	/// Plays the state of the button.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="data">Day.</param>
	public void PlayButtonState (DateTime time, DayData data = null) {
		// Starts from a gray, disabled button and enables it only below.
		Transform playButtonTrans = transform.Find ("ButtonPlay");
		playButtonTrans.Find ("Text").GetComponent<Text>().text = LanguageManager.Instance.GetString ("play");
		playButtonTrans.Find ("Text").GetComponent<Text>().color = Color.gray;
		playButtonTrans.GetComponent<Button>().interactable = false;
		playButtonTrans.GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite ("daily_play_gray_btn");
		// Five finished levels mark a day complete, matching the five levels of
		// GetLevelCompleteCondition. The button then stays disabled and shows the finished label.
		if (data != null && data.finishedCount == 5) {
			playButtonTrans.Find("Text").GetComponent<Text>().text = LanguageManager.Instance.GetString ("daily_finished");
			return;
		}
		// Enabled only when TimeFunc.GetSubtractDays reports zero days between the date and now.
		if (TimeFunc.GetSubtractDays (time.Subtract (DateTime.Now)) == 0) {
			playButtonTrans.GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite ("box_close_bg");
			playButtonTrans.Find("Text").GetComponent<Text>().color = Color.white;
			playButtonTrans.GetComponent<Button>().interactable = true;
		}
	}

	public void OnClickPlayButton () {
		DailyChallengeManager.Instance.CloseAndOpenWindow (
			DailyName.daily, DailyName.dailyPlay
		);
	}
	public void OnClickCloseButton () {
		FirebaseManager.Instance.AnalyticsViewClose (FirebaseKeys.loginDaily);
		var gameSave = GameManager.Instance.gameSaved;
		// The ad rate is parsed as the number of finished levels a player needs before
		// interstitials show; players with noAds skip them.
		string rate = ADManager.Instance.adConfigData[ADPosition.dailyManagerClose].rate;
		if (gameSave != null && gameSave.finishLevelsCount >= int.Parse(rate) && !gameSave.noAds) {
			// The window closes in the ad callback, and the return below stops a second close.
			ADManager.Instance.ShowAD (ADType.interstitial, ADPosition.dailyManagerClose, (CallBackType _type) => {
				DailyChallengeManager.Instance.CloseWindow (
					DailyName.daily
				);
			});
			return;
		}
		DailyChallengeManager.Instance.CloseWindow (
			DailyName.daily
		);
	}

	public void OnClickHelpButton () {
		FirebaseManager.Instance.AnalyticsViewOpen (FirebaseKeys.dailyHelp);
		WindowManager.Instance.OpenWindow (
			WindowName.dailyPlayRule
		);
	}
}
