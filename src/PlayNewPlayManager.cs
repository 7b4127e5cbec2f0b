/*
 * Runs one level of the play-new mode and the extras on its screen. When the screen transition
 * ends, OnTransitionFinished applies skin sprites, recreates the line prefab, unlocks Play and
 * builds the level from playNewLevelData in the word and letter managers. ShowPlayAd picks, in a
 * fixed order, whether to open an alert window, play at once or play after an ad. DelayShowWinView
 * waits two seconds, then ShowWin saves progress, opens the win window and replaces
 * playNewLevelData with the next level. Around this sit a free-gift video button with a spinner
 * run by Update, a 72-hour countdown run by InvokeRepeating, screenshot sharing and a threaded
 * point-sampling texture scaler.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class PlayNewPlayManager : MonoBehaviour
{
    /// <summary>
    /// Seconds the loading spinner has turned. It grows only while beginLoading is set, and Update
    /// hides the spinner once it passes loadCount (5), so the spinner stops after about five
    /// seconds even if no ad callback clears it.
    /// </summary>
    private float loadingTime;
    public PlayNewPackManager packManager;
    public PlayNewWordsManager wordsManager;
    public LettersManager lettersManager;
    
    [NonSerialized]
    public PlayNewLevelData playNewLevelData;
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static PlayNewPlayManager Instance;
    /// <summary>
    /// Assigned in ChangeSkin, so the video button and the spinner logic in Update need ChangeSkin
    /// to have run first.
    /// </summary>
    private GameObject videoLoading;
    private bool beginLoading;

    /// <summary>
    /// Lock against building a level twice in a row: Play sets it and ShowEnabled clears it.
    /// </summary>
    private bool isShow;
    /// <summary>
    /// Seconds left before another fallback interstitial may be shown. Both 10 (idle or just reset)
    /// and 0 (finished counting) allow one; values 1 to 9 only show the spinner.
    /// </summary>
    private int freeGiftCd = 10;
    private int loadCount = 5;

    public Text hours72TimeText1;
    public Text hours72TimeText2;
    /// <summary>
    /// Seconds of the 72-hour event left when Show72Hours ran; count then adds one per tick, so
    /// totalCount - count is the time left.
    /// </summary>
    private int totalCount;
    private int count;

    private string picUrl = string.Empty;
    /// <summary>
    /// Shows a rewarded video for the free gift. A reward pays 60 coins, or 100 while
    /// playNewFreeAds is still empty. If the video is closed or fails to load, it either shows only
    /// the spinner or falls back to an interstitial that pays 20 coins when closed.
    /// </summary>
    public void OnClickVideoButton()
    {
        // Gives the spinner its full five seconds again for this click.
        loadingTime = 0f;
        FirebaseManager.Instance.AnalyticsVideoHint(playNewLevelData.levelId);
        AudioManager.Instance.Play(AudioType.EFFECT, "skipButton");

        ADManager.Instance.ShowAD(ADType.video, ADPosition.playNewFreeGift, ctype =>
        {
            if (ctype == CallBackType.Rewarded)
            {
                int coin = 60;
                var adSaved = AdSavedManager.Instance.adSaved;
                // The first reward pays 100. Adding the level name makes the dictionary non-empty,
                // so every later reward pays 60.
                if (adSaved.playNewFreeAds.Count == 0)
                {
                    coin = 100;
                    adSaved.playNewFreeAds.Add(playNewLevelData.levelName, "true");
                }

                WindowManager.Instance.OpenWindow(WindowName.videoReward);
                VideoRewardManager.Instance.coinNumber = coin;
                VideoRewardManager.Instance.showTime = 2;
                VideoRewardManager.Instance.coinTimes = 1;
                UMengAnalyticesManager.Instance.Bonus(coin, 8);
                if (!adSaved.playNewFreeAds.ContainsKey(playNewLevelData.levelName))
                {
                }
                AdSavedManager.Instance.SaveAdData();
                freeGiftCd = 10;
                videoLoading.SetActive(false);
                beginLoading = false;
            }
            else if (ctype == CallBackType.Closed || ctype == CallBackType.FailedToLoad)
            {
                // Example: an interstitial closed three seconds ago leaves freeGiftCd at 7, so a
                // failed video only spins the loader. At 10 or 0 the fallback interstitial is
                // shown instead.
                if (freeGiftCd > 0 && freeGiftCd != 10)
                {
                    videoLoading.SetActive(true);
                    beginLoading = true;
                }
                else
                {
                    ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.playNewFreeGift, itype =>
                    {
                        if (itype == CallBackType.Closed)
                        {
                            WindowManager.Instance.OpenWindow(WindowName.videoReward);
                            VideoRewardManager.Instance.coinNumber = 20;
                            VideoRewardManager.Instance.showTime = 2;
                            VideoRewardManager.Instance.coinTimes = 1;
                            UMengAnalyticesManager.Instance.Bonus(20, 8);
                            videoLoading.SetActive(false);
                            beginLoading = false;
                        }
                        else
                        {
                            videoLoading.SetActive(true);
                            beginLoading = true;
                        }
                        CancelInvoke("InterstitialTime");
                        // Restarts the one-second countdown from 10, so it stops at zero again. A
                        // rewarded video sets it back to 10 too.
                        freeGiftCd = 10;
                        InvokeRepeating("InterstitialTime", 1f, 1f);
                    });
                }
            }
        });

        // Ends the level 9 free-gift tutorial that Play set up: letter touch is turned back on and
        // the shadow and finger are hidden. This does not depend on the result of the ad.
        if (int.Parse(playNewLevelData.levelName) == 9)
        {
            lettersManager.touchEnable = true;
            transform.Find("ImageFreeShadow").gameObject.SetActive(false);
            transform.Find("ImageFinger").gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Called once a second by InvokeRepeating and cancels itself when the count reaches zero, so
    /// it never goes negative on its own.
    /// </summary>
    private void InterstitialTime()
    {
        freeGiftCd--;
        if (freeGiftCd == 0)
        {
            CancelInvoke("InterstitialTime");
        }
    }
    
    /// <summary>
    /// Spins the loader at 200 degrees per second (negative z, so clockwise) while beginLoading is
    /// set. The timeout check runs first, so on the frame loadingTime passes 5 the spinner is
    /// hidden and the flag is cleared.
    /// </summary>
    private void Update()
    {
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
    }

    /// <summary>
    /// Loads sprites from set 1001 and the video button sprite for the saved language. Both panel
    /// backgrounds are turned off first and turned back on only when their sprite loads, so a
    /// missing sprite leaves the panel hidden rather than showing an old one. The Unity object
    /// truth test treats a null sprite as false.
    /// </summary>
    public void ChangeSkin()
    {
        videoLoading = transform.Find("ButtonVideo/Image").gameObject;
        transform.Find("ButtonVideo").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("rewardVideo_" + GameManager.Instance.gameSaved.language);
        gameObject.GetComponent<Image>().sprite = ResourceManager.Instance.GetSprite("play_bg", 1001);
        Image panelWordBg = transform.Find("PanelWord").GetComponent<Image>();
        Image panelLetterBg = transform.Find("PanelLetter").GetComponent<Image>();

        panelWordBg.enabled = false;
        panelLetterBg.enabled = false;

        Sprite playAnswerBg = ResourceManager.Instance.GetSprite("play_answer_bg", 1001);
        Sprite playLetterBg = ResourceManager.Instance.GetSprite("play_letter_bg", 1001);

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

    /// <summary>
    /// Destroys any existing "playLine" child before making a new one from Prefabs/Line, so each
    /// transition leaves a single line object.
    /// </summary>
    private void AddLineRender()
    {
        if (transform.Find("playLine") != null)
        {
            Destroy(transform.Find("playLine").gameObject);
        }
        GameObject play = Instantiate(Resources.Load<GameObject>("Prefabs/Line"), transform);
        play.transform.localScale = Vector3.one;
        play.name = "playLine";
    }

    /// <summary>
    /// ChangeSkin must run first because it finds videoLoading. ShowEnabled clears isShow, so a
    /// lock left over from an earlier level cannot make Play skip this one.
    /// </summary>
    void OnTransitionFinished()
    {
        ChangeSkin();
        AddLineRender();
        ShowEnabled();
        Play();
    }
    
    /// <summary>
    /// Decides what happens before a level starts, and the first rule that matches wins. With every
    /// level finished and no level data, the finished window opens. Otherwise, in order: the daily
    /// alert (level above 6), the super hint (above 9), the recommend shop (11 and up), the 72-hour
    /// alert (15 and up). Levels up to 10, no-ads players and replays of finished levels start at
    /// once. All other levels start after an ad. Example: new level 12, recommendTimes 2, noAds
    /// false → ShowAds.
    /// </summary>
    public void ShowPlayAd()
    {
        GameSave gameSave = GameManager.Instance.gameSaved;
        if (gameSave.playNewTotalLevelsCount == gameSave.playNewFinishLevelsCount && playNewLevelData == null)
        {
            WindowManager.Instance.OpenWindow(WindowName.finishedLevel);
            gameSave.playNewUnfinishedLevelId = (int.Parse(gameSave.playNewUnfinishedLevelId) + 1).ToString();
            GameManager.Instance.Save();
            return;
        }

        // levelName is the shown level number that these thresholds use; levelId is what progress
        // records compare.
        int levelNum = int.Parse(playNewLevelData.levelName);
        if (levelNum > 6 && gameSave.dailyChallengeAlert == 0)
        {
            // If this PlayerPrefs key exists, no daily alert is shown. If it is absent, the alert
            // opens and dailyChallengeAlert is set to 1, so it opens only once.
            const string SAVE_KEY = "daily_saved_data_key";
            if (PlayerPrefs.HasKey(SAVE_KEY))
            {
                Debug.Log("每日挑战已开启并且过关某些关卡");
            }
            else
            {
                Play();
                WindowManager.Instance.OpenWindow(WindowName.dailyAlert);
                gameSave.dailyChallengeAlert = 1;
                GameManager.Instance.Save();
                return;
            }
        }

        // superHintGuide is not set here, so this branch runs before every level above 9 until the
        // flag becomes true.
        if (levelNum > 9 && gameSave.superHintGuide == false)
        {
            SuperHintManager.Instance.OpenSuperHint();
            Play();
            return;
        }

        // recommendTimes is not changed here, so the shop opens on each level from 11 on until the
        // count reaches 2.
        if (levelNum >= 11 && gameSave.recommendTimes < 2)
        {
            WindowManager.Instance.OpenWindow(WindowName.recommendShop);
            Play();
            return;
        }

        // A start time before 2018 is how this class marks the 72-hour event as not started. Play
        // and ShowWin treat 2018 or later as started.
        if (levelNum >= 15 && gameSave.hours72StartTime.Year < 2018)
        {
            TimeSpan timeSpan = DateTime.Now.Subtract(gameSave.hours72StartTime);
            if (timeSpan.Days >= 3 && gameSave.hours72StartTime.Year >= 2018)
            {
                Debug.Log("72小时活动已开启或者已完成");
            }
            else
            {
                Play();
                WindowManager.Instance.OpenWindow(WindowName.hours72Alert);
                Show72Hours();
                return;
            }
        }

        if (levelNum <= 10)
        {
            Play();
            return;
        }

        if (SingletonBehaviour<GameManager>.Instance.gameSaved.noAds)
        {
            Play();
            return;
        }

        // A replay gets no ad. Example: finished id "20" and current id "15" gives 20 > 14, so
        // play at once. For id "21", 20 > 20 is false, so the ad is shown.
        if (gameSave.playNewFinishedLevelId != string.Empty && int.Parse(gameSave.playNewFinishedLevelId) > int.Parse(playNewLevelData.levelId) - 1)
        {
            Play();
            return;
        }

        StartCoroutine(ShowAds());
    }

    /// <summary>
    /// Waits 0.4 seconds before the ad decision in DelayShowAds.
    /// </summary>
    private IEnumerator ShowAds()
    {
        yield return new WaitForSeconds(0.4f);

        DelayShowAds();
    }

    /// <summary>
    /// Runs only once at least one level is finished; before that it plays at once. Levels whose
    /// number leaves remainder 2 when divided by 3 (11, 14, 17…) offer a rewarded video worth 80
    /// coins. Every other level shows an interstitial, and the level starts whatever the
    /// interstitial result is.
    /// </summary>
    private void DelayShowAds()
    {
        GameSave gameSave = GameManager.Instance.gameSaved;

        int levelNum = int.Parse(playNewLevelData.levelName);
        if (gameSave != null && gameSave.playNewFinishLevelsCount >= 1)
        {
            if (levelNum % 3 == 2)
            {
                ADManager.Instance.ShowAD(ADType.video, ADPosition.levelStart1, ctype =>
                {
                    if (ctype == CallBackType.Rewarded)
                    {
                        int coin = 80;
                        WindowManager.Instance.OpenWindow(WindowName.videoReward);
                        VideoRewardManager.Instance.coinNumber = coin;
                        VideoRewardManager.Instance.showTime = 2;
                        VideoRewardManager.Instance.coinTimes = 1;
                        UMengAnalyticesManager.Instance.Bonus(coin, 8);
                        VideoRewardManager.Instance.callBack = () =>
                        {
                            // Builds the level only after the reward window calls back, and passes
                            // true so Play skips RefreshCoin.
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
                ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.levelStart2, ctype =>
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

    /// <summary>
    /// Clears the Play lock and cancels a pending ShowEnabled that Play may have scheduled, so it
    /// cannot fire late.
    /// </summary>
    public void ShowEnabled()
    {
        isShow = false;
        CancelInvoke("ShowEnabled");
    }

    /// <summary>
    /// If the lock is already held, the call builds nothing and only schedules an unlock in 0.1 s,
    /// so the next call goes through. Otherwise it takes the lock, stops the spinner, brings back
    /// the 72-hour widgets while the event is under three days old, and fills the header, words and
    /// letters from playNewLevelData.
    /// </summary>
    void Play(bool video = false)
    {
        if (isShow)
        {
            Invoke("ShowEnabled", 0.1f);
            return;
        }
        isShow = true;
        beginLoading = false;
        GameSave gameSave = GameManager.Instance.gameSaved;
        if (gameSave.hours72StartTime.Year >= 2018)
        {
            TimeSpan timeSpan = DateTime.Now.Subtract(gameSave.hours72StartTime);
            if (timeSpan.Days < 3)
            {
                Show72Hours();
            }
        }
        AudioManager.Instance.Play(AudioType.MUSIC, "play_bg", true);

        PlayHeaderManager.Instance.RefreshTitle("Level " + playNewLevelData.levelName);
        PlayHeaderManager.Instance.playNewLevelData = playNewLevelData;
        if (!video)
        {
            PlayHeaderManager.Instance.RefreshCoin();
        }

        wordsManager.CreateWords(playNewLevelData);
        lettersManager.CreateLetter(playNewLevelData.letter);
        lettersManager.playNewLevelData = playNewLevelData;

        // Raises the saved unfinished level id to the current one and never lowers it, so
        // replaying an old level keeps the furthest level reached.
        if (int.Parse(gameSave.playNewUnfinishedLevelId) < int.Parse(playNewLevelData.levelId))
        {
            gameSave.playNewUnfinishedLevelId = playNewLevelData.levelId;
            GameManager.Instance.Save();
        }
        
        SuperHintManager.Instance.levelId = playNewLevelData.levelId;
        SuperHintManager.Instance.RefreshUI();

        int levelNum = int.Parse(playNewLevelData.levelName);
        // The free-gift tutorial runs once, on level 9. It turns off letter touch until
        // OnClickVideoButton turns it back on, and freeGiftGuide stops it from repeating.
        if (levelNum == 9 && gameSave.freeGiftGuide == false)
        {
            lettersManager.touchEnable = false;
            transform.Find("ImageFreeShadow").gameObject.SetActive(true);
            transform.Find("ImageFinger").gameObject.SetActive(true);
            gameSave.freeGiftGuide = true;
            GameManager.Instance.Save();
        }
    }
    
    /// <summary>
    /// Hides the letters now and opens the win window two seconds later through ShowWinView.
    /// </summary>
    public void DelayShowWinView()
    {
        lettersManager.LettersHidden();
        StartCoroutine(ShowWinView());
    }
    
    public IEnumerator ShowWinView()
    {
        yield return new WaitForSeconds(2f);
        ShowWin();
    }

    /// <summary>
    /// Counts the win toward missions and daily tasks and sends analytics. Saved progress changes
    /// only when this level id is above the last finished one, so replays change nothing. It then
    /// opens the win window, in pack-complete form if this was the last level of a fully played
    /// pack, and makes the next level current.
    /// </summary>
    private void ShowWin()
    {
        GameSave gameSave = GameManager.Instance.gameSaved;

        MissionDataManager.Instance.finishedMission(MissionType.unlockPlayNewLevels, 1);
        DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.unlockPlayNewLevels, 1);

        FirebaseManager.Instance.AnalyticsLevelEnd(playNewLevelData.levelId);
        FirebaseManager.Instance.AnalyticsLevelStart((int.Parse(playNewLevelData.levelId) + 1).ToString());
        UMengAnalyticesManager.Instance.PlayNewLevelStart(playNewLevelData.levelId);
        UMengAnalyticesManager.Instance.PlayNewLevelEnd(playNewLevelData.levelId);

        int finishId = 0;
        int curIndex = int.Parse(playNewLevelData.levelId);
        // An empty finished id means nothing is finished yet, so any level id above 0 counts as
        // new progress.
        if (gameSave.playNewFinishedLevelId != string.Empty)
        {
            finishId = int.Parse(gameSave.playNewFinishedLevelId);
        }

        if (curIndex > finishId)
        {
            if (gameSave.hours72StartTime.Year >= 2018)
            {
                TimeSpan timeSpan = DateTime.Now.Subtract(gameSave.hours72StartTime);
                if (timeSpan.Days < 3)
                {
                    gameSave.hours72FinishLevelCount++;
                    if (Hours72DataManager.Instance.CheckHours72Level())
                    {
                        Show72HoursLevelRed(true);
                    }
                }
            }
            playNewLevelData.finished = true;
            // packIndex is 1-based, so pack 1 uses progress slot 0.
            gameSave.playNewLevelProgressInPacks[playNewLevelData.packIndex - 1]++;
            gameSave.playNewFinishLevelsCount++;
            gameSave.playNewFinishedPackId = playNewLevelData.themeId;
            gameSave.playNewFinishedLevelId = playNewLevelData.levelId;
            GameManager.Instance.Save();
        }
        Dictionary<string, PlayNewPackData> packs = PlayNewConfigManager.Instance.packsData;
        PlayNewLevelData data;
        // A pack is complete when this is its last level (index equals the level count) and its
        // progress equals that count. Example: a 12-level pack with index 12 and progress 12 →
        // pack-complete branch, and the next level is looked up in theme id + 1 with level id + 1.
        if (playNewLevelData.index == packs[playNewLevelData.themeId].levelsData.Count && packs[playNewLevelData.themeId].levelsData.Count == gameSave.playNewLevelProgressInPacks[playNewLevelData.packIndex - 1])
        {
            data = PlayNewConfigManager.Instance.GetLevelData((int.Parse(playNewLevelData.themeId) + 1).ToString(), (int.Parse(playNewLevelData.levelId) + 1).ToString());
            if (playNewLevelData.packIndex + 1 > gameSave.playNewLevelProgressInPacks.Length || gameSave.playNewLevelProgressInPacks[data.packIndex - 1] == 0)
            {
                packs[playNewLevelData.themeId].finished = true;
                WindowManager.Instance.OpenWindow(WindowName.win);
                WinManager.Instance.ShowEffect(true);
                // The first argument is true when the player has already reached a later level,
                // that is on a replay.
                WinManager.Instance.ShowSchedule(int.Parse(gameSave.playNewUnfinishedLevelId) > int.Parse(playNewLevelData.levelId), true, 0, 0);
                WinManager.Instance.ShowVideoUIAtIndexDouble(playNewLevelData.levelId);
                UMengAnalyticesManager.Instance.SetUserLevel(int.Parse(playNewLevelData.themeName));
            }
            else
            {
                // Apart from the order of the window calls, this branch differs from the one above
                // only by leaving out the user-level analytics call.
                packs[playNewLevelData.themeId].finished = true;
                WindowManager.Instance.OpenWindow(WindowName.win);
                WinManager.Instance.ShowEffect(true);
                WinManager.Instance.ShowVideoUIAtIndexDouble(playNewLevelData.levelId);
                WinManager.Instance.ShowSchedule(int.Parse(gameSave.playNewUnfinishedLevelId) > int.Parse(playNewLevelData.levelId), true, 0, 0);
            }
        }
        else
        {
            data = PlayNewConfigManager.Instance.GetLevelData(playNewLevelData.themeId, (int.Parse(playNewLevelData.levelId) + 1).ToString());
            WindowManager.Instance.OpenWindow(WindowName.win);
            WinManager.Instance.ShowEffect(false);
            WinManager.Instance.ShowVideoUIAtIndexDouble(playNewLevelData.levelId);
            WinManager.Instance.ShowSchedule(int.Parse(gameSave.playNewUnfinishedLevelId) > int.Parse(playNewLevelData.levelId), false, playNewLevelData.index, packs[playNewLevelData.themeId].levelsData.Count);
        }

        AudioManager.Instance.Play(AudioType.MUSIC, "FinishLevel");

        // Gives the next level its full count of free super hints.
        if (gameSave.superHintGuide && data != null)
        {
            gameSave.superHintFreeCount[data.levelId] = gameSave.superHintFreeTimes;
            GameManager.Instance.Save();
        }

        // From here on the next ShowPlayAd and Play work on the next level.
        playNewLevelData = data;
    }

    /// <summary>
    /// Shakes the friend button for two seconds, rotating up to 20 degrees about z.
    /// </summary>
    public void FriendButtonAction()
    {
        transform.Find("PanelDecorate/ButtonFriend").transform.DOShakeRotation(2f, new Vector3(0f, 0f, 20f));
    }

    public void OnClickShareButton()
    {
        UMengAnalyticesManager.Instance.Friend(playNewLevelData.levelId);
        StartCoroutine("Capture");
        // The same path that Capture writes the screenshot to.
        picUrl = Application.persistentDataPath + "/screencapture.png";
        StartCoroutine(Share());
    }

    private IEnumerator Share()
    {
        yield return new WaitForEndOfFrame();
        FacebookManager.Instance.ShareFB("https://play.google.com/store/apps/details?id=com.example.wordgame", string.Empty, "Can you help me solve these words? Come try it!", 
            picUrl, null);
    }

    /// <summary>
    /// Waits for the end of the frame so ReadPixels reads the finished frame, copies the whole
    /// screen into an RGB texture, encodes it as PNG and replaces any earlier file. The texture is
    /// destroyed once its bytes are taken.
    /// </summary>
    private IEnumerator Capture()
    {
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        Rect rect = new Rect(0, 0, width, height);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
    
        byte[] imagebytes = tex.EncodeToPNG();
        Destroy(tex);
    
        string save = Application.persistentDataPath + "/screencapture.png";
        if (System.IO.File.Exists(save))
        {
            System.IO.File.Delete(save);
        }
        System.IO.File.WriteAllBytes (save, imagebytes);
    }
    
    /// <summary>
    /// Shows the 72-hour buttons and starts a one-second countdown while time is left; 259200 is 72
    /// × 3600 seconds. Example: an event started 10 hours ago leaves 259200 − 36000 = 223200 s.
    /// Calling CancelInvoke before InvokeRepeating keeps repeated calls from ticking twice a
    /// second.
    /// </summary>
    public void Show72Hours()
    {
        totalCount = 259200 - (int)DateTime.Now.Subtract(SingletonBehaviour<GameManager>.Instance.gameSaved.hours72StartTime).TotalSeconds;
        if (totalCount > 0)
        {
            transform.Find("PanelDecorate/ButtonPay").gameObject.SetActive(true);
            transform.Find("PanelDecorate/Button72Hours").gameObject.SetActive(true);
            transform.Find("PanelDecorate/ImageTime1").gameObject.SetActive(true);
            transform.Find("PanelDecorate/ImageTime2").gameObject.SetActive(true);
            count = 0;
            ResetCountDown();
            CancelInvoke("ResetCountDown");
            InvokeRepeating("ResetCountDown", 1f, 1f);
            Show72HoursLevelRed(Hours72DataManager.Instance.CheckHours72Level());
            Show72HoursPayRed(Hours72DataManager.Instance.CheckHours72Shop());
        }
    }
    
    /// <summary>
    /// The red dot changes only while its button is shown; on a hidden button the call does
    /// nothing.
    /// </summary>
    public void Show72HoursLevelRed(bool show)
    {
        Transform button72 = transform.Find("PanelDecorate/Button72Hours");
        if (button72.gameObject.activeSelf)
        {
            transform.Find("PanelDecorate/Button72Hours/ImageRed").gameObject.SetActive(show);    
        }
    }
    
    public void Show72HoursPayRed(bool show)
    {
        Transform button72 = transform.Find("PanelDecorate/ButtonPay");
        if (button72.gameObject.activeSelf)
        {
            transform.Find("PanelDecorate/ButtonPay/ImageRed").gameObject.SetActive(show);    
        }
    }

    /// <summary>
    /// Time left is totalCount − count, split into hours, minutes and seconds and padded to two
    /// digits each. Example: 90061 s → 25 h, then 61 s gives 1 min 1 s → "25:01:01". Below 24 hours
    /// both texts turn red, and nothing in this class turns them back. After the last second the
    /// countdown stops and the pay and level buttons are hidden.
    /// </summary>
    private void ResetCountDown()
    {
        count++;
        if (count > totalCount)
        {
            CancelInvoke("ResetCountDown");
            transform.Find("PanelDecorate/ButtonPay").gameObject.SetActive(false);
            transform.Find("PanelDecorate/Button72Hours").gameObject.SetActive(false);
        }
        else
        {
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
            if (hour < 24)
            {
                hours72TimeText1.color = Color.red;
                hours72TimeText2.color = Color.red;
            }
            hours72TimeText1.text = time;
            hours72TimeText2.text = time;
        }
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

    //---------------缩放算法---------------------------
    public class TextureScalePoint
    {
        /// <summary>
        /// A half-open range of target rows [start, end) for one worker.
        /// </summary>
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

        /// <summary>
        /// State shared by all workers through static fields, so only one scale can run at a time.
        /// </summary>
        private static int w;
        private static float ratioX;
        private static float ratioY;
        private static int w2;
        private static Color[] texColors;
        private static Color[] newColors;
        private static int finishCount;
        /// <summary>
        /// Guards finishCount, which every worker raises when it is done.
        /// </summary>
        private static Mutex mutex;

        public static void ScalePoint(Texture2D tex, int newWidth, int newHeight)
        {
            ThreadedScale(tex, newWidth, newHeight);
        }

        /// <summary>
        /// Splits the target rows into one slice per core, capped at the row count. The calling
        /// thread takes the last slice, which also picks up the rows left over by the division.
        /// Example: 100 rows on 8 cores gives slice 12, seven threads cover rows 0–83 and the
        /// caller does 84–99. The caller then sleeps in 1 ms steps until every slice reports done,
        /// and resizes and writes the texture itself.
        /// </summary>
        private static void ThreadedScale(Texture2D tex, int newWidth, int newHeight)
        {
            texColors = tex.GetPixels();
            newColors = new Color[newWidth * newHeight];

            ratioX = (float)tex.width / newWidth;
            ratioY = (float)tex.height / newHeight;
            w = tex.width;
            w2 = newWidth;
            var cores = Mathf.Min(SystemInfo.processorCount, newHeight);
            var slice = newHeight / cores;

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
                    ParameterizedThreadStart ts = new ParameterizedThreadStart(PointScale);
                    Thread thread = new Thread(ts);
                    thread.Start(threadData);
                }
                ThreadData threadData1 = new ThreadData(slice * i, newHeight);
                PointScale(threadData1);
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

        /// <summary>
        /// Point sampling: each target pixel copies the source pixel at the truncated scaled row
        /// and column. Example: scaling 200 wide to 100 gives ratioX 2, so target column 10 reads
        /// source column 20.
        /// </summary>
        public static void PointScale(System.Object obj)
        {
            ThreadData threadData = (ThreadData)obj;
            for (var y = threadData.start; y < threadData.end; y++)
            {
                int thisY = (int)(ratioY * y) * w;
                int yw = y * w2;
                for (var x = 0; x < w2; x++)
                {
                    newColors[yw + x] = texColors[(int)(thisY + ratioX * x)];
                }
            }
            mutex.WaitOne();
            finishCount++;
            mutex.ReleaseMutex();
        }
    }
}
