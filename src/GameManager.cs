/*
 * Sets up the game at startup as a scene-persistent singleton. Initialize fixes the frame rate,
 * adds the other managers to this object, loads saved progress and then adds the remaining
 * managers. Load parses the JSON save in PlayerPrefs, rebuilds finished-level counts from per-pack
 * progress, saves, and asks the server to log in; the reply sets the user id and may show an
 * update prompt. gameSaved is the shared save state other managers read, and Save writes all of it
 * back. On resume, OnApplicationPause may show an interstitial ad.
 */
using System;
using UnityEngine;
using LitJson;
using System.Security;
using System.Security.Cryptography;
using Mono.Xml;
using System.Text;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// GameManager.cs
/// 游戏管理
/// </summary>
public class GameManager : SingletonBehaviour<GameManager>
{
    //记录的存储字段
    private const string SAVED_DATA_KEY = "saved_data_key";

    public GameSave gameSaved = new GameSave();


    void SystemSetting()
    {
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// 继承SingletonBehaviour自定义的初始化方法
    /// </summary>
    protected override void Initialize()
    {
        //先设置游戏基本设定
        SystemSetting();

        //管理类加载
        gameObject.AddComponent<WordConfigManager>();
        // Load runs only after these components exist: it reads
        // WordConfigManager.Instance.packsData, and its Save logs through DebugManager.DebugLog,
        // which needs DebugManager.Instance.
        gameObject.AddComponent<ResourceManager>();
        gameObject.AddComponent<LanguageManager>();
        gameObject.AddComponent<DebugManager>();
        gameObject.AddComponent<ADManager>();
        gameObject.AddComponent<FacebookManager>();
        gameObject.AddComponent<AdSavedManager>();

        //先读取本地记录
        Load();

        gameObject.AddComponent<MissionDataManager>();
        gameObject.AddComponent<DailyTaskDataManager>();
        gameObject.AddComponent<Hours72DataManager>();
        gameObject.AddComponent<UMengAnalyticesManager>();
        gameObject.AddComponent<FirebaseManager>();
        FirebaseManager.Instance.AnalyticsLogin();//打点事件 login

        gameObject.AddComponent<PlayNewConfigManager>();
    }

    /// <summary>
    /// 保存当前游戏数据的进度
    /// </summary>
    public void Save()
    {
        // The whole save object is stored as one JSON string under SAVED_DATA_KEY.
        string json = JsonMapper.ToJson(gameSaved);
        PlayerPrefs.SetString(SAVED_DATA_KEY, json);
        DebugManager.DebugLog(ClassName.GameManager, "save data：" + json, DebugType.Log);
    }

    //首次加载
    public void Load()
    {
        string uuid = null;
        // Taken before the Save below creates the key, so it still marks a first launch when the
        // server replies.
        bool isNewUser = !PlayerPrefs.HasKey(SAVED_DATA_KEY);
        if (PlayerPrefs.HasKey(SAVED_DATA_KEY))
        {
            gameSaved = JsonMapper.ToObject<GameSave>(PlayerPrefs.GetString(SAVED_DATA_KEY));
            uuid = gameSaved.uid;
            Dictionary<string, PackData> packsData = WordConfigManager.Instance.packsData;

            int finishLevelsCount = 0;// log x/16 数目
            // Entry i is the progress in pack 10001+i, and the loop stops at the first zero.
            // Example: with 20 levels in pack 10001, the array [20, 5, 0] gives finishLevelsCount 25,
            // finishedPackId "10002", finishedLevelId "100025" and unfinishedLevelId "100026".
            for (int i = 0; i < gameSaved.levelProgressInPacks.Length; i++)
            {
                if (gameSaved.levelProgressInPacks[i] == 0)
                {
                    break;
                }

                string packId = (10001 + i).ToString();

                // Progress beyond the pack's level count is clamped to that count, and the saved
                // words are cleared.
                if (gameSaved.levelProgressInPacks[i] > packsData[packId].levelsData.Count)//多出来的情况 应该处理，防止bug
                {
                    finishLevelsCount += packsData[packId].levelsData.Count;
                    gameSaved.levelProgressInPacks[i] = packsData[packId].levelsData.Count;
                    gameSaved.words.Clear();
                }
                else if (gameSaved.levelProgressInPacks[i] < packsData[packId].levelsData.Count)
                {
                    // A partly finished pack followed by a pack with progress is logged as an
                    // error but still counted.
                    if (gameSaved.levelProgressInPacks.Length - 1 > i && gameSaved.levelProgressInPacks[i + 1] != 0)
                    {
                        Debug.LogError("出错了" + gameSaved.levelProgressInPacks[i] + " , " + packsData[packId].levelsData.Count);
                    }
                    finishLevelsCount += gameSaved.levelProgressInPacks[i];
                }
                else
                {
                    finishLevelsCount += packsData[packId].levelsData.Count;
                }

                //计算应该进入第几个
                if (gameSaved.levelProgressInPacks.Length - 1 > i && gameSaved.levelProgressInPacks[i + 1] == 0)
                {
                    // Set at the last nonzero entry; if the first entry is 0 or every entry is
                    // nonzero, these fields keep their loaded values.
                    gameSaved.finishLevelsCount = finishLevelsCount;
                    gameSaved.finishedPackId = packId;
                    gameSaved.finishedLevelId = (100000 + finishLevelsCount).ToString();
                    gameSaved.unfinishedLevelId = (100001 + finishLevelsCount).ToString();
                }
            }
        }
        else
        {
            // A first launch records today's date at midnight as the start time.
            gameSaved.startTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        }

        // Saves on every launch, so a new user's key exists from now on and clamped progress is
        // persisted.
        Save();

        // A new user sends a null uid; the reply's uid replaces the stored one either way.
        Request.Get(new LoginParams(uuid), null).Then((JsonData res) =>
        {
            gameSaved.uid = res["uid"].ToString();
            if (isNewUser)
            {
                // Splits users into ten groups by the last digit of the numeric uid, e.g. uid
                // 12345 gives group 5; int.Parse throws on a uid that is not an int.
                int group = int.Parse(res["uid"].ToString()) % 10;
                FirebaseManager.Instance.SetUserProperty(res["uid"].ToString(), group.ToString());
            }
            FirebaseManager.Instance.SetUserId(res["uid"].ToString());

            string oldVersion = gameSaved.version;
            string newVersion = res["version"].ToString();
            DebugManager.DebugLog(ClassName.GameManager, "new version:" + newVersion + ", old version:" + oldVersion, DebugType.Log);
            // Versions are compared part by part as numbers, so 1.10.0 is newer than 1.9.0.
            if (new Version(newVersion).CompareTo(new Version(oldVersion)) > 0)
            {
                WindowManager.Instance.OpenWindow(WindowName.alert);
                AlertManager.Instance.OnInitWithInfo(LanguageManager.Instance.GetString("update_alert"),
                    LanguageManager.Instance.GetString("close"),
                    LanguageManager.Instance.GetString("update_go"),
                    () =>
                    {
                        WindowManager.Instance.CloseWindow(WindowName.alert);
                    },
                    () =>
                    {
                        // The update button closes the alert at once and opens the store page; the
                        // other button closes it normally.
                        WindowManager.Instance.CloseImmediately(WindowName.alert);
                        Application.OpenURL("market://details?id=YOUR_APP_ID");
                    });
            }

            // Storing the server version means the prompt shows again only when the server reports
            // a newer one.
            gameSaved.version = newVersion;
            Save();
        });
    }


    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            FirebaseManager.Instance.AnalyticsAppOpen();

            if (gameSaved != null && gameSaved.finishLevelsCount >= 16 && !gameSaved.noAds && ADManager.Instance != null)
            {
                // Shows the ad unless "openAD" holds a value other than "false"; a missing key
                // counts as allowed.
                if ((PlayerPrefs.HasKey("openAD") && PlayerPrefs.GetString("openAD") == "false") || !PlayerPrefs.HasKey("openAD"))
                {
                    ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.applicationPause);
                }
            }
        }
        
    }


}
