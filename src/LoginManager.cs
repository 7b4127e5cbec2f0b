/*
 * Runs the home screen: each frame it copies gold and the next level number from GameManager's
 * save into the texts, and its buttons open the modes and windows. The play button works out the
 * next classic level, hands it to PlayManager and moves there behind a curtain. While the 72-hour
 * offer runs, a one-second repeating invoke counts down and hides the two offer buttons when time
 * is up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The home screen: gold, the way into each mode (classic, crossword, daily challenge), shop,
/// settings, missions, and the two 72-hour buttons while that offer runs.
/// </summary>
public class LoginManager : MonoBehaviour
{
    public static LoginManager Instance;

    public PlayManager playManager;

    public Text goldText;

    public Text levelText;

    public Text hours72TimeText;

    private int totalCount;

    private int count;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        AudioManager.Instance.Play(AudioType.MUSIC, "login_bg", true);
        Show72Hours();
    }

    void Update()
    {
        GameSave gameSaved = GameManager.Instance.gameSaved;
        goldText.text = gameSaved.gold.ToString();
        // The finished count plus one is the number of the level to play next.
        levelText.text = (gameSaved.finishLevelsCount + 1).ToString();
    }

    /// <summary>
    /// The next classic level: the one after the last finished, in the next pack once a pack is
    /// done, or the first level for a new player.
    /// </summary>
    private LevelData NextLevel()
    {
        GameSave gameSaved = GameManager.Instance.gameSaved;
        // An empty finished id means no classic level has been finished yet.
        if (gameSaved.finishedLevelId == string.Empty)
        {
            return WordConfigManager.Instance.GetLevelDataByIndex(1, 1);
        }
        string themeId = gameSaved.finishedPackId;
        string levelId = gameSaved.finishedLevelId;
        PackData packData = WordConfigManager.Instance.GetPackData(themeId);
        LevelData levelData = WordConfigManager.Instance.GetLevelData(themeId, levelId);
        // Progress equal to the pack's level count means the last finished level closed its pack.
        if (gameSaved.levelProgressInPacks[levelData.packIndex - 1] == packData.levelsData.Count)
        {
            // Both ids go up by one, so level ids are expected to run on across packs: pack 10001
            // level 30 leads to pack 10002 level 31.
            return WordConfigManager.Instance.GetLevelData((int.Parse(themeId) + 1).ToString(), (int.Parse(levelId) + 1).ToString());
        }
        return WordConfigManager.Instance.GetLevelData(themeId, (int.Parse(levelId) + 1).ToString());
    }

    public void OnClickPlayButton()
    {
        AudioManager.Instance.Play(AudioType.EFFECT, "skipButton");
        playManager.levelData = NextLevel();
        CutscenesManager.Instance.ShowCurtain(() =>
        {
            ViewTransition.Instance.ForwardTo(playManager.transform as RectTransform);
        });
    }

    public void OnClickPlayNewButton()
    {
        SceneManager.LoadScene("PlayNew");
    }

    public void OnClickDailyButton()
    {
        // The daily challenge opens only after six or more classic levels are finished.
        if (GameManager.Instance.gameSaved.finishLevelsCount <= 5)
        {
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("daily_open_tip"));
            return;
        }
        DailyChallengeManager.Instance.OpenWindow(DailyName.daily);
    }

    public void OnClickShopButton()
    {
        WindowManager.Instance.OpenWindow(WindowName.shop);
    }

    public void OnClickSettingButton()
    {
        WindowManager.Instance.OpenWindow(WindowName.setting);
    }

    public void OnClickMissionButton()
    {
        WindowManager.Instance.OpenWindow(WindowName.mission);
    }

    public void OnClick72HoursLevelButton()
    {
        WindowManager.Instance.OpenWindow(WindowName.hours72);
        // The window is opened first and then told which tab to load.
        Hours72Manager.Instance.LoadUI(Hours72Type.level);
    }

    public void OnClick72HoursPayButton()
    {
        WindowManager.Instance.OpenWindow(WindowName.hours72);
        Hours72Manager.Instance.LoadUI(Hours72Type.coin);
    }

    public void ShowMissionAction(bool show)
    {
        transform.Find("ButtonMission/ImageRed").gameObject.SetActive(show);
    }

    /// <summary>
    /// Shows the two 72-hour buttons and their countdown while the offer runs.
    /// </summary>
    public void Show72Hours()
    {
        // 259200 seconds is 72 hours.
        totalCount = 259200 - (int)DateTime.Now.Subtract(GameManager.Instance.gameSaved.hours72StartTime).TotalSeconds;
        // Nothing is shown once the 72 hours are over, or when the start time lies in the future
        // (more than 72 hours left).
        if (totalCount <= 0 || totalCount > 259200)
        {
            return;
        }
        transform.Find("Button72Hours").gameObject.SetActive(true);
        transform.Find("ButtonPay").gameObject.SetActive(true);
        // count holds the seconds since this call; the immediate call shows the time at once, and
        // cancelling first keeps a second call from running two timers.
        count = 0;
        ResetCountDown();
        CancelInvoke("ResetCountDown");
        InvokeRepeating("ResetCountDown", 1f, 1f);
    }

    private void ResetCountDown()
    {
        count++;
        if (count > totalCount)
        {
            // Once count passes the total the timer stops and both offer buttons are hidden.
            CancelInvoke("ResetCountDown");
            transform.Find("Button72Hours").gameObject.SetActive(false);
            transform.Find("ButtonPay").gameObject.SetActive(false);
            return;
        }
        int seconds = totalCount - count;
        // E.g. 3725 seconds left shows 01:02:05.
        hours72TimeText.text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public void ShowHours72LevelRed(bool show)
    {
        transform.Find("Button72Hours/ImageRed").gameObject.SetActive(show);
    }

    public void ShowHourd72PayRed(bool show)
    {
        transform.Find("ButtonPay/ImageRed").gameObject.SetActive(show);
    }
}
