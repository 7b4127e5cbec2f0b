/*
 * Sets up the daily play screen. Awake applies the theme sprites and replaces the divider line.
 * Start picks today's level from the days elapsed since the save's start date and the levels
 * already finished today. It then hands that level's letters, answers and number to
 * LettersManager, DailyWordsManager, the header and DailyPlayRule. ShowWin reports the level after
 * a short delay and switches to the win window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class DailyPlayManager : MonoBehaviour {

	public static DailyPlayManager Instance;

	public LettersManager lettersManager;

	private DailySaved dailySaved;

	private DailyLevelData levelData;

	private DayData dayData;

	void Awake () {
		Instance = this;
		transform.Find ("PanelDecorate/ButtonVideo")
			.GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite (
				"rewardVideo_" + GameManager.Instance.gameSaved.language
			);
		// 背景
		gameObject.GetComponent<Image> ().sprite = ResourceManager.Instance.GetSprite ("play_bg", 1001);
		Image _WordBg = transform.Find("PanelWord").GetComponent<Image>();
		Image _LetterBg = transform.Find("PanelLetter").GetComponent<Image>();
		_WordBg.enabled = false;
		_LetterBg.enabled = false;
		Sprite _AnserBgSprite = ResourceManager.Instance.GetSprite("play_answer_bg", 1001);
		Sprite _LetterBgSprite = ResourceManager.Instance.GetSprite("play_letter_bg", 1001);
		// Each panel background is shown only when its themed sprite is found.
		if (_AnserBgSprite != null) {
			_WordBg.enabled = true;
			_WordBg.sprite = _AnserBgSprite;
			_WordBg.SetNativeSize();
		}
		if (_LetterBgSprite != null) {
			_LetterBg.enabled = true;
			_LetterBg.sprite = _LetterBgSprite;
			_LetterBg.SetNativeSize();
		}
		// 生成每日挑战分隔线
		if (transform.Find ("dailyLine") != null) {
			Destroy (transform.Find ("dailyLine").gameObject);
		}
		GameObject _LineObject = Instantiate (Resources.Load ("Prefabs/Line"), transform) as GameObject;
		_LineObject.transform.localScale = Vector3.one;
		_LineObject.name = "dailyLine";
	}

	// Use this for initialization
	void Start () {
		dailySaved = DailyManager.Instance.dailySaved;
		// Days since startDate pick the challenge, clamped in GetLevelDataByIndex. finishedCount +
		// 1 picks the next level, so a day with 2 finished opens level 3.
		int dayIndex = TimeFunc.GetSubtractDays (DateTime.Now.Subtract (dailySaved.startDate));
		dayData = DailyManager.Instance.GetDaySavedData (DateTime.Now);
		int levelIndex = 1;
		if (dayData != null) {
			levelIndex = dayData.finishedCount + 1;
		}
		levelData = DailyConfig.GetInstance ().GetLevelDataByIndex (dayIndex, levelIndex);

		lettersManager.CreateLetter (levelData.letter);
		DailyWordsManager.Instance.answers = new List<string> (levelData.answers);
		DailyWordsManager.Instance.levelData = levelData;
		DailyWordsManager.Instance.levelIndex = levelIndex;
		DailyPlayHeaderManager.Instance.RefreshTitle (
			LanguageManager.Instance.GetString ("daily_title")
		);
		// The schedule shows the level number out of the five daily levels, e.g. "3/5".
		DailyPlayHeaderManager.Instance.RefreshDailySchedule (string.Format ("{0}/5", levelIndex));
		DailyPlayHeaderManager.Instance.levelData = levelData;
		DailyPlayRule.Instance.LoadRule (levelIndex);
	}

	public void ShowWin () {
		StartCoroutine (DelayShowWinView ());
	}

	IEnumerator DelayShowWinView() {
		// Waits half a second before reporting and switching windows.
		yield return new WaitForSeconds(0.5f);
		Request.Get (
			new DailyFinishLevelParams (GameManager.Instance.gameSaved.uid, levelData.levelId),
			null
		).Then (
			(JsonData res) => {
				
			}
		).Catch (
			(System.Exception error) => {
				Debug.LogError(error);
			}
		);
		UMengAnalyticesManager.Instance.DailyFinishLevel (
			levelData.levelId
		);
		DailyChallengeManager.Instance.CloseAndOpenWindow (
			DailyName.dailyPlay, DailyName.dailyWin
		);
	}

}
