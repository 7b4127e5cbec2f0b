/*
 * Shows the monthly star progress bar with four reward boxes and pays them out. Start places each
 * box along the slider at its star threshold from DailyConfig.GetBoxPositionCoin and shows it open
 * when already claimed. Clicking a reached, unclaimed box records the claim in DailySaved. It then
 * pays gold equal to the threshold and skin pieces from GetBoxReward, and saves both records.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardManager : MonoBehaviour {

	public static DailyRewardManager Instance;

	public Slider slider;

	public Button boxButton;

	void Awake () {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		float maxReward = DailyConfig.GetBoxPositionCoin (4);
		DailySaved dailySaved = DailyManager.Instance.dailySaved;
		// 生成进度条红色圆点
		float maxX = -(slider.transform as RectTransform).sizeDelta.x * 0.5f;
		for (int i = 0; i < 4; i++) {
			float reward = DailyConfig.GetBoxPositionCoin (i + 1);
			Button _boxButton = Instantiate<Button> (boxButton, transform);
			_boxButton.transform.localScale = Vector3.one;
			// The box's 0-based index is kept in its name for OnClickButton to parse.
			_boxButton.name = i.ToString ();
			// This gives x = -W/2 - 45 + W * reward / 80 for slider width W, so the 20-star box
			// sits at -W/4 - 45 and the 80-star box at W/2 - 45.
			_boxButton.transform.localPosition = new Vector3 (maxX - 45 - (maxX * 2) * reward / maxReward, 0, 0);
			_boxButton.GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite ("daily_box_nor");
			if (reward <= dailySaved.starNumber && dailySaved.receiveStar [i] != 0) {
				_boxButton.GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite ("daily_box_open");
			}
			_boxButton.GetComponent<Image> ().SetNativeSize ();
			Button _btn = _boxButton;
			_boxButton.onClick.AddListener (() => {
				OnClickButton (_btn, reward);
			});
		}
		// maxReward is a float, so 50 stars give 0.625 rather than an integer result.
		SetSliderValue (dailySaved.starNumber / maxReward);
	}

	/// <summary>
	/// Raises the mark point button event.
	/// </summary>
	/// <param name="btn">Button.</param>
	/// <param name="reward">Reward.</param>
	private void OnClickButton (Button btn, float reward) {
		int index = int.Parse (btn.name);
		DailySaved dailySaved = DailyManager.Instance.dailySaved;
		// 已经完成，并且未领取，领取奖励
		if (reward <= dailySaved.starNumber) {
			if (dailySaved.receiveStar [index] != 0) {
				WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString ("received"));
			} else {
				btn.GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite ("daily_box_open");
				// The claim stores the threshold, so any nonzero entry means claimed.
				dailySaved.receiveStar [index] = (int)reward;
				DailyManager.Instance.Save ();
				// GetBoxReward is 0-based while GetBoxPositionCoin is 1-based, so the second box
				// (index 1) needs 40 stars and pays 40 gold and 20 pieces.
				float boxReward = DailyConfig.GetBoxReward (index);
				GameManager.Instance.gameSaved.gold += (int)reward;
				GameManager.Instance.gameSaved.skinPiece += (int)boxReward;
				GameManager.Instance.Save ();
				MissionDataManager.Instance.finishedMission (MissionType.getThemePieces, (int)boxReward);
				UMengAnalyticesManager.Instance.Bonus (reward, 9);
				// Converts the screen width to a 1920-high canvas; on a 1080 by 1920 screen the
				// coins fly to x -448, y 890.
				float x = Screen.width * 1920f / Screen.height;
				x = x * 0.5f - 92;
				WindowManager.Instance.ShowCoinEffect (
					new Vector3 (0, 0, 0), 
					new Vector3 (-x, 890, 0), 
					() => {
						// Each header exists only once its play screen has been opened.
						if (PlayHeaderManager.Instance) PlayHeaderManager.Instance.AddCoinEffect ((int)reward);
						if (DailyPlayHeaderManager.Instance) DailyPlayHeaderManager.Instance.RefreshCoin ();
					},
					(int)reward
				);
			}
		} else {
			// Shows the progress in red as stars over threshold, together with the box's piece
			// reward.
			string rewardProgress = string.Format ("<color=red>{0}/{1}</color>", dailySaved.starNumber, reward);
			WindowManager.Instance.ShowTip(string.Format(LanguageManager.Instance.GetString ("daily_no_available"), rewardProgress, DailyConfig.GetBoxReward (index)));
		}
	}

	/// <summary>
	/// Reloads the progress bar. It counts the month's stars, so the selected day leaves it as is.
	/// </summary>
	public void ReloadSchedule (DateTime time, DayData dayData) {
		SetSliderValue (DailyManager.Instance.dailySaved.starNumber / DailyConfig.GetBoxPositionCoin (4));
	}

	/// <summary>
	/// Sets the slider value.
	/// </summary>
	/// <param name="value">Value.</param>
	private void SetSliderValue (float value) {
		slider.value = value;
	}

}
