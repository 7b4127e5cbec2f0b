/*
 * Shows a free-coins result window and pays it out. Start lays out the texts from the public
 * fields, so those fields must be set before its first frame. Claiming adds the coins to the save
 * and flies a coin effect toward the top left of the screen. After that effect, it refreshes
 * whichever play header is active, closes all windows and runs the callback once. The double
 * button plays a video ad and doubles the amount when the ad rewards.
 */
using System;
using Mono.Xml;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardManager : MonoBehaviour
{
	public static VideoRewardManager Instance;

	public Action callBack;

	public int coinNumber;

	public int showTime;

	public int coinTimes;


	private Text coinText;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{

		transform.Find ("ImageTitleBg/Text").GetComponent<Text> ().text = "Free Coins";

		coinText = transform.Find ("TextCoinNum").GetComponent<Text> ();
		transform.Find ("ImageCoin").localPosition = new Vector3 (0, 248, 0);
		transform.Find ("TextCoinNum").localPosition = new Vector3 (210, 374, 0);
		transform.Find ("ImageTimes").gameObject.SetActive (false);

		SetEarnCoin ();

		// Only 2 and 5 get a multiplier badge. For example, coinNumber 100 with coinTimes 5 shows
		// +20 beside the x5 sprite, while the description still says 100.
		if (coinTimes == 2 || coinTimes == 5) {
			SetCoinTimes (coinTimes);
		}
	}

	private void SetEarnCoin()
	{
		coinText.text = "+" + coinNumber.ToString ();
		transform.Find ("ImageDes/Text").GetComponent<Text> ().text = "Congratuiations! You earned " + coinNumber + " conis.";
		if (showTime == 2) {
			transform.Find ("ButtonDouble").gameObject.SetActive (false);
		}
	}

	private void SetCoinTimes(int times)
	{
		coinText.text = "+" + (coinNumber / times).ToString ();
		transform.Find ("ImageDes/Text").GetComponent<Text> ().text = "Congratuiations! You earned " + coinNumber + " conis.";
		transform.Find ("ImageTimes").GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite ("x" + times.ToString ());
		transform.Find ("ImageCoin").localPosition = new Vector3 (-60, 248, 0);
		transform.Find ("TextCoinNum").localPosition = new Vector3 (150, 374, 0);
		transform.Find ("ImageTimes").gameObject.SetActive (true);

	}



	public void OnClickClaimButton()
	{
		GameManager.Instance.gameSaved.gold += coinNumber;
		GameManager.Instance.Save ();

		// This is the canvas width for a height of 1920. A 1080 by 1920 screen gives 1080, so the
		// effect target is x = -(540 - 92) = -448 at height 890.
		float xx = Screen.width * 1920f / Screen.height;

		xx = xx * 0.5f - 92f;

		WindowManager.Instance.ShowCoinEffect (new Vector3 (0, 0), new Vector3 (-xx, 890f, 0), () =>
			{
				if (PlayHeaderManager.Instance != null && PlayHeaderManager.Instance.gameObject.activeSelf)
				{
					PlayHeaderManager.Instance.AddCoinEffect (coinNumber);
					PlayHeaderManager.Instance.RefreshCoin ();
				}
				if (DailyPlayHeaderManager.Instance != null && DailyPlayHeaderManager.Instance.gameObject.activeSelf)
				{
					DailyPlayHeaderManager.Instance.AddCoinEffect (coinNumber);
					DailyPlayHeaderManager.Instance.RefreshCoin ();
				}
			}, coinNumber);
		
		// The callback runs after the windows close and is then cleared, so each assigned callback
		// fires at most once.
		WindowManager.Instance.CloseAllWindows ();

		if (callBack != null) {
			callBack ();
			callBack = null;
		}
	}

	public void OnClickDuobleButton()
	{
		// This is set before the ad result arrives, so even a failed ad leaves the value at 2 for
		// later refreshes.
		showTime = 2;

		AudioManager.Instance.Play (AudioType.EFFECT, "skipButton");
		ADManager.Instance.ShowAD (ADType.video, ADPosition.videoRewardDouble, (CallBackType ctype) => {
			switch (ctype)
			{
			case CallBackType.Rewarded:
				// A later claim pays the doubled amount. The refresh also hides the double button.
				coinNumber *= 2;
				SetEarnCoin ();
				UMengAnalyticesManager.Instance.Bonus (coinNumber,8);
				break;
			case CallBackType.Failed:
			case CallBackType.FailedToLoad:
				WindowManager.Instance.ShowTip (LanguageManager.Instance.GetString ("fail_to_load_ad"));
				break;
			}
		});
		return;
	}
}
