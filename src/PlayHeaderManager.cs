/*
 * Drives the in-level header bar: level title, coin count, a floating coin-change label, the box
 * badge and schedule text, and buttons that log analytics before opening the shop, settings, box
 * or daily windows. PlayManager reaches it through Instance to set levelData and refresh the title
 * and coins.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayHeaderManager : MonoBehaviour
{
	public static PlayHeaderManager Instance;

	[NonSerialized]
	public LevelData levelData;

	public PlayNewLevelData playNewLevelData;

	private RectTransform boxRed;

	private void Awake()
	{
		Instance = this;
		// Reads the saved gold, so GameManager.Instance must already hold a save when this header
		// awakes.
		RefreshCoin();
		boxRed = transform.Find("ButtonBox/Image") as RectTransform;
	}

	public void RefreshTitle(string title)
	{
		transform.Find("TextTitle").GetComponent<Text>().text = title;
	}

	public void RefreshCoin()
	{
		transform.Find("ButtonCoin/Text").GetComponent<Text>().text = GameManager.Instance.gameSaved.gold.ToString();
	}

	public void AddCoinEffect(int num)
	{
		Transform addTextObj = transform.Find("TextAdd");
		// Zero or negative values get no prefix, so -5 shows "-5" and 0 shows "0"; only negatives
		// turn red.
		addTextObj.GetComponent<Text>().text = ((num <= 0) ? string.Empty : "+") + num;
		addTextObj.gameObject.SetActive(true);
		if (num < 0)
		{
			addTextObj.GetComponent<Text>().color = Color.red;
		}
		else
		{
			addTextObj.GetComponent<Text>().color = new Color(48f / 255f, 196f / 255f, 61f / 255f);
		}
		// Converts screen width to units of a 1920-high reference; a 1080x1920 screen gives 1080,
		// then 540 - 214 = 326, placing the label at x = -326.
		float width = Screen.width * 1920f / Screen.height;
		width = width * 0.5f - 214f;
		(addTextObj.transform as RectTransform).localPosition = new Vector3(-width, -50f, 0f);
		// The duration scales with the last frame time, about a third of a second at 60 fps; the
		// label hides when the rise ends.
		addTextObj.transform.DOLocalMoveY(40f, 20f * Time.deltaTime).OnComplete(delegate
		{
			addTextObj.gameObject.SetActive(false);
		});
	}

	public void OnClickAddButton()
	{
		// Prefers the new-level data when it is set; otherwise falls back to levelData, which Play
		// assigns.
		if (playNewLevelData != null)
		{
			FirebaseManager.Instance.AnalyticsPlayAdd(playNewLevelData.levelId);
		}
		else
		{
			FirebaseManager.Instance.AnalyticsPlayAdd(levelData.levelId);
		}
		WindowManager.Instance.OpenWindow(WindowName.shop);
	}

	public void OnClickSettingButton()
	{
		FirebaseManager.Instance.AnalyticsViewOpen(FirebaseKeys.playSetting);
		WindowManager.Instance.OpenWindow(WindowName.playSetting);
	}

	public void OnClickBoxButton()
	{
		if (playNewLevelData != null)
		{
			FirebaseManager.Instance.AnalyticsPlayAdd(playNewLevelData.levelId);
		}
		else
		{
			FirebaseManager.Instance.AnalyticsPlayAdd(levelData.levelId);
		}
		WindowManager.Instance.OpenWindow(WindowName.box);
	}

	public void ShowBoxAnimation(bool isShow)
	{
		transform.Find("ButtonBox").localRotation = Quaternion.Euler(0f, 0f, 0f);
		boxRed.gameObject.SetActive(isShow);
	}

	public void RefreshDailySchedule(string msg)
	{
		transform.Find("TextSchedule").GetComponent<Text>().text = msg;
	}

	public void OnClickDilayButton()
	{
		DailyChallengeManager.Instance.CloseAndOpenWindow(DailyName.dailyPlay, DailyName.daily);
	}
}
