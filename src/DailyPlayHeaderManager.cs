/*
 * Runs the header of the daily play screen: title, schedule text, and coin count with a floating
 * gain label. Its buttons open the shop, settings, box and daily calendar. DailyPlayManager.Start
 * sets levelData here, and the add-coin button reports it to analytics.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyPlayHeaderManager : MonoBehaviour {

	public static DailyPlayHeaderManager Instance;

	public DailyLevelData levelData;

	void Awake () {
		Instance = this;
		RefreshCoin ();
	}

	/// <summary>
	/// 刷新标题
	/// </summary>
	/// <param name="title"></param>
	public void RefreshTitle (string title) {
		transform.Find("TextTitle").GetComponent<Text>().text = title;
	}

	/// <summary>
	/// 刷新金币
	/// </summary>
	public void RefreshCoin () {
		transform.Find("ButtonCoin/Text").GetComponent<Text>().text = GameManager.Instance.gameSaved.gold.ToString();
	}

	/// <summary>
	/// 添加金币获得效果
	/// </summary>
	/// <param name="num"></param>
	public void AddCoinEffect (int num) {
		Transform addTextObj = transform.Find ("TextAdd");
		// Positive amounts get a "+" sign; zero or negative amounts show as they are.
		addTextObj.GetComponent<Text>().text = (num > 0 ? "+" : string.Empty) + num;
		// The label is placed at x = -340 - (Screen.width - 1080) / 2, so a 1080-wide screen gives
		// -340 and a 1440-wide one gives -520.
		addTextObj.gameObject.SetActive (true);
		(addTextObj.transform as RectTransform).localPosition = new Vector3 (
			-340 - (Screen.width - 1080) * 0.5f, -10, 0
		);
		// The duration is twenty times the current frame time, about a third of a second at 60
		// fps; the label hides when the rise ends.
		addTextObj.transform.DOLocalMoveY (60, Time.deltaTime * 20).OnComplete (() => {
			addTextObj.gameObject.SetActive (false);
		});
	}

	/// <summary>
	/// 添加金币
	/// </summary>
	public void OnClickAddButton () {
		FirebaseManager.Instance.AnalyticsDailyAdd(levelData.levelId);
		WindowManager.Instance.OpenWindow (WindowName.shop);
	}

	/// <summary>
	/// 打开设置
	/// </summary>
	public void OnClickSettingButton () {
		FirebaseManager.Instance.AnalyticsViewOpen (FirebaseKeys.dailySetting);
		WindowManager.Instance.OpenWindow (WindowName.playSetting);
	}

	/// <summary>
	/// 打开奖励盲盒
	/// </summary>
	public void OnClickBoxButton () {
		WindowManager.Instance.OpenWindow (
			WindowName.box
		);
	}

	/// <summary>
	/// 刷新日程
	/// </summary>
	/// <returns></returns>
	public void RefreshDailySchedule (string msg) {
		transform.Find ("TextSchedule").GetComponent<Text> ().text = msg;
	}

	/// <summary>
	/// 打开每日挑战
	/// </summary>
	public void OnClickDilayButton () {
		FirebaseManager.Instance.AnalyticsViewOpen (FirebaseKeys.loginDaily);
		// The window switch happens first; the interstitial, if due, shows without a callback.
		DailyChallengeManager.Instance.CloseAndOpenWindow (
			DailyName.dailyPlay, DailyName.daily
		);
		var gameSave = GameManager.Instance.gameSaved;
		string rate = ADManager.Instance.adConfigData[ADPosition.dailyPlayDaily].rate;
		if (gameSave != null && gameSave.finishLevelsCount >= int.Parse(rate) && !gameSave.noAds) {
			ADManager.Instance.ShowAD (ADType.interstitial, ADPosition.dailyPlayDaily);
		}
	}

}
