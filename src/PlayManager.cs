/*
 * Runs a word-level screen. ShowPlayAd picks which popup or ad comes first and ends in Play, which
 * fills the header, builds words and letters and records progress; ShowWin then saves the clear,
 * opens the win window and replaces levelData with the next level so the next Play starts there. A
 * rewarded-video free gift falls back to an interstitial under a ten-second cooldown, a 72-hour
 * event drives a once-a-second countdown, and the share button saves a screenshot for sharing.
 * Guide entries are read from XML in Awake and checked on every Play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading;
using DG.Tweening;
using Facebook.Unity;
using Mono.Xml;
using UnityEngine;
using UnityEngine.UI;

public class PlayManager : MonoBehaviour
{
	/// <summary>
	/// Nearest-neighbour rescale of a texture, splitting output rows across threads. All job state
	/// lives in static fields, so calls must not overlap.
	/// </summary>
	public class TextureScalePoint
	{
		public class ThreadData
		{
			public int start;

			public int end;

			public ThreadData(int s, int e)
			{
				start = s;
				end = e;
			}
		}

		private static int w;

		private static float ratioX;

		private static float ratioY;

		private static int w2;

		private static Color[] texColors;

		private static Color[] newColors;

		private static int finishCount;

		private static Mutex mutex;

		public static void ScalePoint(Texture2D tex, int newWidth, int newHeight)
		{
			ThreadedScale(tex, newWidth, newHeight);
		}

		private static void ThreadedScale(Texture2D tex, int newWidth, int newHeight)
		{
			texColors = tex.GetPixels();
			newColors = new Color[newWidth * newHeight];
			ratioX = (float)tex.width / newWidth;
			ratioY = (float)tex.height / newHeight;
			w = tex.width;
			w2 = newWidth;
			int cores = Mathf.Min(SystemInfo.processorCount, newHeight);
			// Worker threads take equal slices and the calling thread takes the rest; newHeight 10
			// on 4 cores gives slice 2, threads [0,2), [2,4), [4,6) and the caller [6,10).
			int slice = newHeight / cores;
			finishCount = 0;
			if (mutex == null)
			{
				mutex = new Mutex(false);
			}
			if (cores > 1)
			{
				int i = 0;
				for (i = 0; i < cores - 1; i++)
				{
					ThreadData threadData = new ThreadData(slice * i, slice * (i + 1));
					Thread thread = new Thread(PointScale);
					thread.Start(threadData);
				}
				ThreadData threadData1 = new ThreadData(slice * i, newHeight);
				PointScale(threadData1);
				// Each slice bumps finishCount once, so waiting for cores counts the caller's own
				// slice plus every thread.
				while (finishCount < cores)
				{
					Thread.Sleep(1);
				}
			}
			else
			{
				ThreadData threadData = new ThreadData(0, newHeight);
				PointScale(threadData);
			}
			tex.Resize(newWidth, newHeight);
			tex.SetPixels(newColors);
			tex.Apply();
		}

		public static void PointScale(object obj)
		{
			ThreadData threadData = (ThreadData)obj;
			for (int i = threadData.start; i < threadData.end; i++)
			{
				// Source row is floor(ratioY * i) times the source width; a 200-wide source scaled
				// to 100 gives ratioX 2, so output column 3 reads source column 6.
				int thisY = (int)(ratioY * i) * w;
				int yw = i * w2;
				for (int j = 0; j < w2; j++)
				{
					newColors[yw + j] = texColors[(int)(thisY + ratioX * j)];
				}
			}
			// The mutex serialises the increment, which the caller polls to know all slices are
			// done.
			mutex.WaitOne();
			finishCount++;
			mutex.ReleaseMutex();
		}
	}

	private float loadingTime;

	public PackManager packManager;

	public SkinManager skinManager;

	public WordsManager wordsManager;

	public LettersManager lettersManager;

	public GameObject headerObj;

	private GameObject videoLoading;

	private bool beginLoading;

	private bool isShow;

	[NonSerialized]
	public LevelData levelData;

	/// <summary>
	/// Ten means no cooldown is counting; InterstitialTime lowers it once a second to zero.
	/// </summary>
	private int freeGiftCd = 10;

	/// <summary>
	/// Seconds the video spinner may spin before Update hides it.
	/// </summary>
	private int loadCount = 5;

	private int totalCount;

	private int count;

	public Dictionary<string, GuideItem> guildItems = new Dictionary<string, GuideItem>();

	public Text hours72TimeText1;

	public Text hours72TimeText2;

	public static PlayManager Instance;

	private string picUrl = string.Empty;

	public void OnClickVideoButton()
	{
		loadingTime = 0f;
		FirebaseManager.Instance.AnalyticsVideoHint(levelData.levelId);
		AudioManager.Instance.Play(AudioType.EFFECT, "skipButton");
		ADManager.Instance.ShowAD(ADType.video, ADPosition.freeGift, delegate(CallBackType ctype)
		{
			if (ctype == CallBackType.Rewarded)
			{
				// The reward is 100 coins while playFreeAds is still empty and 60 afterwards; the
				// entry added here ends the higher tier.
				int coin = 60;
				AdSave adSaved = AdSavedManager.Instance.adSaved;
				if (adSaved.playFreeAds.Count == 0)
				{
					coin = 100;
					adSaved.playFreeAds.Add(levelData.levelName, "true");
				}
				WindowManager.Instance.OpenWindow(WindowName.videoReward);
				VideoRewardManager.Instance.coinNumber = coin;
				VideoRewardManager.Instance.showTime = 2;
				VideoRewardManager.Instance.coinTimes = 1;
				UMengAnalyticesManager.Instance.Bonus(coin, 8);
				AdSavedManager.Instance.SaveAdData();
				freeGiftCd = 10;
				videoLoading.SetActive(false);
				beginLoading = false;
			}
			else if (ctype == CallBackType.Failed || ctype == CallBackType.FailedToLoad)
			{
				// A cooldown between 1 and 9 means an interstitial ran less than ten seconds ago,
				// so only the spinner shows; at 10 or 0 the interstitial is tried.
				if (freeGiftCd > 0 && freeGiftCd != 10)
				{
					videoLoading.SetActive(true);
					beginLoading = true;
					return;
				}
				ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.freeGift, delegate(CallBackType itype)
				{
					if (itype == CallBackType.Closed)
					{
						WindowManager.Instance.OpenWindow(WindowName.videoReward);
						VideoRewardManager.Instance.coinNumber = 20;
						VideoRewardManager.Instance.showTime = 2;
						VideoRewardManager.Instance.coinTimes = 1;
						UMengAnalyticesManager.Instance.Bonus(20.0, 8);
						videoLoading.SetActive(false);
						beginLoading = false;
					}
					else
					{
						videoLoading.SetActive(true);
						beginLoading = true;
					}
					// Whatever the interstitial result, the cooldown restarts from 10 and counts
					// down after one second.
					CancelInvoke("InterstitialTime");
					freeGiftCd = 10;
					InvokeRepeating("InterstitialTime", 1f, 1f);
				});
			}
		});
		// On level 9 the click ends the free-gift guide that Play set up, restoring letter touch
		// and hiding its overlay and finger.
		if (int.Parse(levelData.levelName) == 9)
		{
			lettersManager.touchEnable = true;
			base.transform.Find("ImageFreeShadow").gameObject.SetActive(false);
			base.transform.Find("ImageFinger").gameObject.SetActive(false);
		}
	}

	private void InterstitialTime()
	{
		freeGiftCd--;
		if (freeGiftCd == 0)
		{
			CancelInvoke("InterstitialTime");
		}
	}

	private void Update()
	{
		// Hides the spinner after loadCount seconds, e.g. 5 s with no reward or fallback result.
		if (loadingTime > loadCount)
		{
			beginLoading = false;
			loadingTime = 0f;
			videoLoading.SetActive(false);
		}
		if (beginLoading)
		{
			loadingTime += Time.deltaTime;
			videoLoading.transform.Rotate(0f, 0f, -200f * Time.deltaTime);
		}
	}

	private void Awake()
	{
		Instance = this;
		LoadGuildConfig();
	}

	public void ChangeSkin()
	{
		// videoLoading is assigned here, so the spinner code in the ad callbacks and Update needs
		// ChangeSkin to have run first.
		videoLoading = transform.Find("ButtonVideo/Image").gameObject;
		transform.Find("ButtonVideo").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("rewardVideo_" + GameManager.Instance.gameSaved.language);
		base.gameObject.GetComponent<Image>().sprite = ResourceManager.Instance.GetSprite("play_bg", 1001);
		Image panelWordBg = transform.Find("PanelWord").GetComponent<Image>();
		Image panelLetterBg = transform.Find("PanelLetter").GetComponent<Image>();
		panelWordBg.enabled = false;
		panelLetterBg.enabled = false;
		Sprite playAnswerBg = ResourceManager.Instance.GetSprite("play_answer_bg", 1001);
		Sprite playLetterBg = ResourceManager.Instance.GetSprite("play_letter_bg", 1001);
		// A skin without these sprites leaves the panels disabled, since a missing sprite tests
		// false.
		if (playAnswerBg)
		{
			panelWordBg.enabled = true;
			panelWordBg.sprite = playAnswerBg;
			panelWordBg.SetNativeSize();
		}
		if (playLetterBg)
		{
			panelLetterBg.enabled = true;
			panelLetterBg.sprite = playLetterBg;
			panelLetterBg.SetNativeSize();
		}
	}

	private void AddLineRender()
	{
		if (base.transform.Find("playLine") != null)
		{
			// Destroy completes at end of frame, so the renamed new line is the one found from
			// then on.
			UnityEngine.Object.Destroy(base.transform.Find("playLine").gameObject);
		}
		GameObject play = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Line"), base.transform) as GameObject;
		play.transform.localScale = Vector3.one;
		play.name = "playLine";
	}

	/// <summary>
	/// ShowEnabled clears the isShow guard before Play; without it a second transition would skip
	/// the level build.
	/// </summary>
	private void OnTransitionFinished()
	{
		ChangeSkin();
		AddLineRender();
		ShowEnabled();
		Play();
	}

	public void ShowPlayAd()
	{
		int levelNum = int.Parse(levelData.levelName);
		GameSave gameSaved = GameManager.Instance.gameSaved;
		// From level 6 the one-time new-play guide comes first; from level 7 the daily-challenge
		// alert shows once unless daily data already exists in PlayerPrefs.
		if (levelNum > 5)
		{
			if (gameSaved.playNewGuide == 0)
			{
				OpenPlayNewGuide();
				Play();
				return;
			}
			if (levelNum > 6 && gameSaved.dailyChallengeAlert == 0)
			{
				string saveKey = "daily_saved_data_key";
				if (PlayerPrefs.HasKey(saveKey))
				{
					Debug.Log("每日挑战已开启并且过关某些关卡");
				}
				else
				{
					Play();
					WindowManager.Instance.OpenWindow(WindowName.dailyAlert);
					gameSaved.dailyChallengeAlert = 1;
					GameManager.Instance.Save();
					return;
				}
			}
		}
		// The first matching branch wins: super-hint guide, recommended shop twice, 72-hour alert,
		// then plain Play for levels up to 10, no-ads saves or replays; only the rest get an ad.
		if (levelNum > 9 && !gameSaved.superHintGuide)
		{
			SuperHintManager.Instance.OpenSuperHint();
			Play();
		}
		else if (levelNum >= 11 && gameSaved.recommendTimes < 2)
		{
			WindowManager.Instance.OpenWindow(WindowName.recommendShop);
			Play();
		}
		else if (levelNum >= 15 && gameSaved.hours72StartTime.Year < 2018)
		{
			// The outer test keeps the start year below 2018, so the inner test fails and this
			// branch always plays, opens the 72-hour alert and starts the countdown.
			TimeSpan timeSpan = DateTime.Now.Subtract(gameSaved.hours72StartTime);
			if (timeSpan.Days >= 3 && gameSaved.hours72StartTime.Year >= 2018)
			{
				Debug.Log("72小时活动已开启或者已完成");
			}
			else
			{
				Play();
				WindowManager.Instance.OpenWindow(WindowName.hours72Alert);
				Show72Hours();
			}
		}
		else if (levelNum <= 10)
		{
			Play();
		}
		else if (gameSaved.noAds)
		{
			Play();
		}
		else if (gameSaved.finishedLevelId != string.Empty && int.Parse(gameSaved.finishedLevelId) > int.Parse(levelData.levelId) - 1)
		{
			Play();
		}
		else
		{
			StartCoroutine(ShowAds());
		}
	}

	private IEnumerator ShowAds()
	{
		// Short delay before the ad decision.
		yield return new WaitForSeconds(0.4f);
		DelayShowAds();
	}

	private void DelayShowAds()
	{
		GameSave gameSaved = GameManager.Instance.gameSaved;
		int levelNum = int.Parse(levelData.levelName);
		if (gameSaved != null && gameSaved.finishLevelsCount >= 1)
		{
			// Level numbers with remainder 2 mod 3, such as 11, 14 and 17, get a rewarded video
			// worth 80 coins; the others get an interstitial and play once it reports back.
			if (levelNum % 3 == 2)
			{
				ADManager.Instance.ShowAD(ADType.video, ADPosition.levelStart1, delegate(CallBackType ctype)
				{
					if (ctype == CallBackType.Rewarded)
					{
						int coin = 80;
						WindowManager.Instance.OpenWindow(WindowName.videoReward);
						VideoRewardManager.Instance.coinNumber = coin;
						VideoRewardManager.Instance.showTime = 2;
						VideoRewardManager.Instance.coinTimes = 1;
						UMengAnalyticesManager.Instance.Bonus(coin, 8);
						VideoRewardManager.Instance.callBack = delegate
						{
							// Play(true) skips RefreshCoin, leaving the coin display to the reward
							// window.
							Play(true);
						};
					}
					else
					{
						Play();
					}
				});
			}
			else
			{
				ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.levelStart2, delegate
				{
					Play();
				});
			}
		}
		else
		{
			Play();
		}
	}

	public void ShowEnabled()
	{
		isShow = false;
		CancelInvoke("ShowEnabled");
	}

	private void Play(bool video = false)
	{
		// Guards against building the level twice; a repeat call is dropped and only schedules the
		// guard's reset 0.1 s later.
		if (isShow)
		{
			Invoke("ShowEnabled", 0.1f);
			return;
		}
		isShow = true;
		beginLoading = false;
		SuperHintManager.Instance.levelId = levelData.levelId;
		SuperHintManager.Instance.RefreshUI();
		GameSave gameSaved = GameManager.Instance.gameSaved;
		// A start year of 2018 or later marks the event as begun; the countdown shows only within
		// its first three days.
		if (gameSaved.hours72StartTime.Year >= 2018)
		{
			TimeSpan timeSpan = DateTime.Now.Subtract(gameSaved.hours72StartTime);
			if (timeSpan.Days < 3)
			{
				Show72Hours();
			}
		}
		AudioManager.Instance.Play(AudioType.MUSIC, "play_bg", true);
		CheckGuide();
		PlayHeaderManager.Instance.RefreshTitle("Level " + levelData.levelName);
		PlayHeaderManager.Instance.levelData = levelData;
		if (gameSaved.skinPiece >= 100 && int.Parse(levelData.levelName) >= 18)
		{
			PlayHeaderManager.Instance.transform.Find("ImageSkin").gameObject.SetActive(value: true);
			PlayHeaderManager.Instance.transform.Find("ImageSkin/Text").GetComponent<Text>().text = gameSaved.skinPiece.ToString();
		}
		else
		{
			PlayHeaderManager.Instance.transform.Find("ImageSkin").gameObject.SetActive(value: false);
		}
		if (!video)
		{
			PlayHeaderManager.Instance.RefreshCoin();
		}
		wordsManager.CreateWords(levelData);
		lettersManager.CreateLetter(levelData.letter);
		lettersManager.levelData = levelData;
		// unfinishedLevelId only moves forward, to the highest level id opened.
		if (int.Parse(gameSaved.unfinishedLevelId) < int.Parse(levelData.levelId))
		{
			gameSaved.unfinishedLevelId = levelData.levelId;
			GameManager.Instance.Save();
		}
		int levelNum = int.Parse(levelData.levelName);
		// The free-gift guide runs once, on level 9, blocking letter input until
		// OnClickVideoButton lifts it.
		if (levelNum == 9 && !gameSaved.freeGiftGuide)
		{
			lettersManager.touchEnable = false;
			base.transform.Find("ImageFreeShadow").gameObject.SetActive(value: true);
			base.transform.Find("ImageFinger").gameObject.SetActive(value: true);
			gameSaved.freeGiftGuide = true;
			GameManager.Instance.Save();
		}
	}

	public void DelayShowWinView()
	{
		// Letters hide at once; the win view follows two seconds later.
		lettersManager.LettersHidden();
		StartCoroutine(ShowWinView());
	}

	public IEnumerator ShowWinView()
	{
		yield return new WaitForSeconds(2f);
		ShowWin();
	}

	private void ShowWin()
	{
		FirebaseManager.Instance.AnalyticsLevelEnd(levelData.levelId);
		FirebaseManager.Instance.AnalyticsLevelStart((int.Parse(levelData.levelId) + 1).ToString());
		MissionDataManager.Instance.finishedMission(MissionType.unlockLevels, 1);
		DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.unlockLevels, 1);
		GameSave gameSaved = GameManager.Instance.gameSaved;
		int finishId = 0;
		// Progress updates only on the first clear, when this id is above finishedLevelId; an
		// empty saved id counts as 0.
		int curIndex = int.Parse(levelData.levelId);
		if (gameSaved.finishedLevelId != string.Empty)
		{
			finishId = int.Parse(gameSaved.finishedLevelId);
		}
		if (curIndex > finishId)
		{
			if (gameSaved.hours72StartTime.Year >= 2018)
			{
				TimeSpan timeSpan = DateTime.Now.Subtract(gameSaved.hours72StartTime);
				if (timeSpan.Days < 3)
				{
					gameSaved.hours72FinishLevelCount++;
					if (Hours72DataManager.Instance.CheckHours72Level())
					{
						Show72HoursLevelRed(show: true);
					}
				}
			}
			levelData.finished = true;
			// packIndex is 1-based, hence the -1 into levelProgressInPacks.
			gameSaved.levelProgressInPacks[levelData.packIndex - 1]++;
			gameSaved.finishLevelsCount++;
			gameSaved.finishedPackId = levelData.themeId;
			gameSaved.finishedLevelId = levelData.levelId;
			GameManager.Instance.Save();
		}
		Dictionary<string, PackData> packs = WordConfigManager.Instance.packsData;
		LevelData nextLevelData;
		// The pack is done when this is its last level by index and the saved progress equals its
		// level count; the next level then comes from the next theme id.
		if (this.levelData.index == packs[this.levelData.themeId].levelsData.Count && packs[this.levelData.themeId].levelsData.Count == gameSaved.levelProgressInPacks[this.levelData.packIndex - 1])
		{
			nextLevelData = WordConfigManager.Instance.GetLevelData((int.Parse(this.levelData.themeId) + 1).ToString(), (int.Parse(this.levelData.levelId) + 1).ToString());
			// The two chapter-end branches differ only in the user-level report, sent when the
			// next pack has no progress yet.
			if (gameSaved.levelProgressInPacks[nextLevelData.packIndex - 1] == 0)
			{
				packs[this.levelData.themeId].finished = true;
				WindowManager.Instance.OpenWindow(WindowName.win);
				WinManager.Instance.ShowEffect(isChapterFinished: true);
				WinManager.Instance.ShowVideoUIAtIndexDouble(this.levelData.levelId);
				WinManager.Instance.ShowSchedule(int.Parse(gameSaved.unfinishedLevelId) > int.Parse(this.levelData.levelId), isChapterFinished: true, 0, 0);
				UMengAnalyticesManager.Instance.SetUserLevel(int.Parse(this.levelData.themeName));
			}
			else
			{
				packs[this.levelData.themeId].finished = true;
				WindowManager.Instance.OpenWindow(WindowName.win);
				WinManager.Instance.ShowEffect(isChapterFinished: true);
				WinManager.Instance.ShowVideoUIAtIndexDouble(this.levelData.levelId);
				WinManager.Instance.ShowSchedule(int.Parse(gameSaved.unfinishedLevelId) > int.Parse(this.levelData.levelId), isChapterFinished: true, 0, 0);
			}
		}
		else
		{
			nextLevelData = WordConfigManager.Instance.GetLevelData(this.levelData.themeId, (int.Parse(this.levelData.levelId) + 1).ToString());
			WindowManager.Instance.OpenWindow(WindowName.win);
			WinManager.Instance.ShowEffect(isChapterFinished: false);
			WinManager.Instance.ShowVideoUIAtIndexDouble(this.levelData.levelId);
			WinManager.Instance.ShowSchedule(int.Parse(gameSaved.unfinishedLevelId) > int.Parse(this.levelData.levelId), isChapterFinished: false, this.levelData.index, packs[this.levelData.themeId].levelsData.Count);
		}
		// Each new level gets a fresh free super-hint allowance once the super-hint guide is done.
		if (gameSaved.superHintGuide && nextLevelData != null)
		{
			gameSaved.superHintFreeCount[nextLevelData.levelId] = gameSaved.superHintFreeTimes;
			GameManager.Instance.Save();
		}
		AudioManager.Instance.Play(AudioType.MUSIC, "FinishLevel");
		// If the lookup handed back the same level, the next id is looked up alone, and a change
		// of pack marks this one finished.
		if (this.levelData.levelId == nextLevelData.levelId)
		{
			nextLevelData = WordConfigManager.Instance.GetLevelDataByLevelId((int.Parse(this.levelData.levelId) + 1).ToString());
			if (this.levelData.packIndex != nextLevelData.packIndex)
			{
				packs[this.levelData.themeId].finished = true;
			}
		}
		// The next Play builds from this next level.
		this.levelData = nextLevelData;
	}

	public void FriendButtonAction()
	{
        base.transform.Find("PanelDecorate/ButtonFriend").transform.DOShakeRotation(2f, new Vector3(0f, 0f, 20f));
	}

	public void OnClickShareButton()
	{
		UMengAnalyticesManager.Instance.Friend(levelData.levelId);
		// Both coroutines wait for end of frame; picUrl is the same path Capture writes to.
		StartCoroutine("Capture");
		picUrl = Application.persistentDataPath + "/screencapture.png";
		StartCoroutine(Share());
	}

	private IEnumerator Share()
	{
		yield return new WaitForEndOfFrame();
		FacebookManager.Instance.ShareFB("https://play.google.com/store/apps/details?id=com.example.word", string.Empty, "Can you help me solve these words? Come try it!", picUrl);
	}

	private IEnumerator Capture()
	{
		// ReadPixels must run after rendering finishes, hence the wait.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, mipmap: false);
		Rect source = new Rect(0f, 0f, width, height);
		texture2D.ReadPixels(source, 0, 0);
		texture2D.Apply();
		byte[] bytes = texture2D.EncodeToPNG();
		Destroy(texture2D);
		string path = Application.persistentDataPath + "/screencapture.png";
		// Any earlier capture is removed before the new bytes are written.
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		File.WriteAllBytes(path, bytes);
	}

	public void Show72Hours()
	{
		// Remaining seconds of the 72-hour window (259200 s); a start ten hours ago gives 259200 -
		// 36000 = 223200.
		totalCount = 259200 - (int)DateTime.Now.Subtract(GameManager.Instance.gameSaved.hours72StartTime).TotalSeconds;
		if (totalCount > 0)
		{
			base.transform.Find("PanelDecorate/ButtonPay").gameObject.SetActive(value: true);
			base.transform.Find("PanelDecorate/Button72Hours").gameObject.SetActive(value: true);
			base.transform.Find("PanelDecorate/ImageTime1").gameObject.SetActive(value: true);
			base.transform.Find("PanelDecorate/ImageTime2").gameObject.SetActive(value: true);
			count = 0;
			// Called once at once so the text fills before the first repeat one second later.
			ResetCountDown();
			CancelInvoke("ResetCountDown");
			InvokeRepeating("ResetCountDown", 1f, 1f);
			LoginManager.Instance.Show72Hours();
			Show72HoursLevelRed(Hours72DataManager.Instance.CheckHours72Level());
			Show72HoursPayRed(Hours72DataManager.Instance.CheckHours72Shop());
		}
	}

	public void Show72HoursLevelRed(bool show)
	{
		Transform button72 = base.transform.Find("PanelDecorate/Button72Hours");
		// Badges change only while the button is active, mirrored on the login screen.
		if (button72.gameObject.activeSelf)
		{
			base.transform.Find("PanelDecorate/Button72Hours/ImageRed").gameObject.SetActive(show);
			LoginManager.Instance.ShowHours72LevelRed(show);
		}
	}

	public void Show72HoursPayRed(bool show)
	{
		Transform button72 = base.transform.Find("PanelDecorate/ButtonPay");
		if (button72.gameObject.activeSelf)
		{
			base.transform.Find("PanelDecorate/ButtonPay/ImageRed").gameObject.SetActive(show);
			LoginManager.Instance.ShowHourd72PayRed(show);
		}
	}

	private void ResetCountDown()
	{
		// Remaining time is totalCount - count; when count passes totalCount the timer stops and
		// both event buttons hide.
		count++;
		if (count > totalCount)
		{
			CancelInvoke("ResetCountDown");
			base.transform.Find("PanelDecorate/ButtonPay").gameObject.SetActive(value: false);
			base.transform.Find("PanelDecorate/Button72Hours").gameObject.SetActive(value: false);
			return;
		}
		// For 3725 s left: hour 1, min (3725 - 3600) / 60 = 2, sec 5, shown as "01:02:05".
		int hour = (totalCount - count) / 3600;
		int min = (totalCount - count - hour * 3600) / 60;
		int sec = totalCount - count - hour * 3600 - min * 60;
		string time = string.Empty;
		if (hour < 10)
		{
			time += "0";
		}
		time = time + hour + ":";
		if (min < 10)
		{
			time += "0";
		}
		time = time + min + ":";
		if (sec < 10)
		{
			time += "0";
		}
		time += sec;
		// Under a day left, both texts turn red; nothing here sets them back.
		if (hour < 24)
		{
			hours72TimeText1.color = Color.red;
			hours72TimeText2.color = Color.red;
		}
		hours72TimeText1.text = time;
		hours72TimeText2.text = time;
	}

	public void OnClick72HoursPayButton()
	{
		WindowManager.Instance.OpenWindow(WindowName.hours72);
		Hours72Manager.Instance.LoadUI(Hours72Type.coin);
	}

	public void OnClick72HoursLevelButton()
	{
		WindowManager.Instance.OpenWindow(WindowName.hours72);
		Hours72Manager.Instance.LoadUI(Hours72Type.level);
	}

	private void LoadGuildConfig()
	{
		string text = Resources.Load<TextAsset>("Config/guideconfig").text;
		SecurityParser securityParser = new SecurityParser();
		securityParser.LoadXml(text);
		SecurityElement xml = securityParser.ToXml();
		// Each "table" child becomes one GuideItem keyed by its GuideLevelId; a repeated id makes
		// Dictionary.Add throw, and a missing or non-numeric GuideType or Index makes int.Parse
		// throw.
		foreach (SecurityElement child in xml.Children)
		{
			if (child.Tag.Equals("table"))
			{
				GuideItem guideItem = new GuideItem();
				guideItem.gLevelId = child.Attribute("GuideLevelId");
				guideItem.guideType = int.Parse(child.Attribute("GuideType"));
				guideItem.name = child.Attribute("Name");
				guideItem.title = child.Attribute("Title");
				guideItem.iconName = child.Attribute("Icon");
				guideItem.description = child.Attribute("Description");
				guideItem.index = int.Parse(child.Attribute("Index"));
				guildItems.Add(guideItem.gLevelId, guideItem);
			}
		}
	}

	private void CheckGuide()
	{
		GameSave gameSaved = GameManager.Instance.gameSaved;
		if (guildItems != null && guildItems.Count > 0 && guildItems.ContainsKey(levelData.levelId) && guildItems[levelData.levelId] != null)
		{
			// The guide opens only for a level past the last guided one; type 1 swaps the win
			// window for guide1.
			if (gameSaved.finishedGuideLevel == string.Empty || int.Parse(gameSaved.finishedGuideLevel) < int.Parse(levelData.levelId))
			{
				FirebaseManager.Instance.AnalyticsViewOpen(FirebaseKeys.playGuide + guildItems[levelData.levelId].index);
				if (guildItems[levelData.levelId].guideType == 1)
				{
					WindowManager.Instance.CloseAndOpenWindow(WindowName.win, WindowName.guide1);
				}
			}
			// Recorded even on replays, so the saved guide level follows the latest level that has
			// a guide.
			gameSaved.finishedGuideLevel = levelData.levelId;
			GameManager.Instance.Save();
		}
		// Before any level is finished, a start event is logged once a guide level is recorded.
		if (gameSaved.finishLevelsCount == 0 && gameSaved.finishedGuideLevel != string.Empty)
		{
			FirebaseManager.Instance.AnalyticsLevelStart(levelData.levelId);
		}
	}

	private void OpenPlayNewGuide()
	{
		WindowManager.Instance.OpenWindow(WindowName.playNewGuide);
	}
}
