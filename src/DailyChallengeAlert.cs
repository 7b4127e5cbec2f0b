/*
 * Reacts to the daily challenge prompt, logging analytics when it opens and when its reward button
 * is pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class DailyChallengeAlert : MonoBehaviour
{
	void Start()
	{
		UMengAnalyticesManager.Instance.DailyChallengeGuide ();
	}

	public void OnClickCloseButton()
	{
		WindowManager.Instance.CloseWindow (WindowName.dailyAlert);
	}

	public void OnClickRewardsButton()
	{
		UMengAnalyticesManager.Instance.DailyChallengeGuideTry ();
		OnClickCloseButton ();


		// When PlayNewPlayManager is active, the Game scene is reloaded and none of the curtain
		// steps run. Otherwise the curtain callback, fired while the curtains are shut, opens the
		// daily window, saves the prompt as seen and shows a single reward entry.
		if (PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf) {
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Game");
		} else {
			CutscenesManager.Instance.ShowCurtain (()=>
				{
					ViewTransition.Instance.ForwardTo (
						(LoginManager.Instance.transform as RectTransform));
					DailyChallengeManager.Instance.OpenWindow (DailyName.daily);
					GameManager.Instance.gameSaved.dailyChallengeAlert = 1;
					GameManager.Instance.Save ();

					WindowManager.Instance.OpenWindow (WindowName.signReward);
					List<string> rewardList = new List<string>(); 
					rewardList.Add ("11," + 50);
					SignReward.Instance.ShowReward (rewardList);
				});

		}
	}
}
