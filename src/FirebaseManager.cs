/*
 * Sends game-flow, ad, settings, payment and user events to Firebase Analytics and, for most of
 * them, to UMengAnalyticesManager as well. Awake publishes the component through the static
 * Instance, and Start runs Firebase's dependency check asynchronously, enabling analytics
 * collection only when it reports Available. Each public method picks an event name, sometimes by
 * suffixing a caller-supplied screen name, and hands it to a private AnalyticsLogEvent overload
 * that writes a debug line through DebugManager before calling FirebaseAnalytics.LogEvent. None of
 * the public methods checks dependencyStatus or waits for the check to finish.
 */
using Firebase.Analytics;
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until an instance has awoken; if several exist, the last one
    /// to awake overwrites it.
    /// </summary>
    public static FirebaseManager Instance;

    /// <summary>
    /// Starts as UnavailableOther and changes only when the dependency check completes; no other
    /// member of this class reads it.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // ContinueWith with no scheduler argument may run the lambda off Unity's main thread; if
        // the task faulted, reading task.Result throws there instead of reaching the error branch.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            // Any status other than Available leaves collection untouched and only logs the status
            // as an error.
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    private void InitializeFirebase()
    {
        DebugLog("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    /// <summary>
    /// Each overload writes a debug line and then forwards to the FirebaseAnalytics.LogEvent
    /// overload of the same shape; C# picks the overload from the value's static type, so
    /// AnalyticsSign's int dayIndex reaches the int version.
    /// </summary>
    private void AnalyticsLogEvent(string name)
    {
        DebugLog("Logging a " + name + " event.");
        FirebaseAnalytics.LogEvent(name);
    }

    private void AnalyticsLogEvent(string name, string parameterName, string parameterValue)
    {
        DebugLog("Logging a " + name
            + " event, parameterName: " + parameterName
            + ", value: " + parameterValue);
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    private void AnalyticsLogEvent(string name, string parameterName, int parameterValue)
    {
        DebugLog("Logging a " + name
            + " event, parameterName: " + parameterName
            + ", value: " + parameterValue);
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    private void AnalyticsLogEvent(string name, string parameterName, long parameterValue)
    {
        DebugLog("Logging a " + name
            + " event, parameterName: " + parameterName
            + ", value: " + parameterValue);
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    private void AnalyticsLogEvent(string name, string parameterName, double parameterValue)
    {
        DebugLog("Logging a " + name
            + " event, parameterName: " + parameterName
            + ", value: " + parameterValue);
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    private void AnalyticsLogEvent(string name, params Parameter[] parameters)
    {
    }

    /// <summary>
    /// Routes messages through DebugManager, tagged with ClassName.FirebaseManager and
    /// DebugType.Log.
    /// </summary>
    public void DebugLog(string s)
    {
        DebugManager.DebugLog(ClassName.FirebaseManager, s, DebugType.Log);
    }

    #region 游戏流程

    public void AnalyticsAppOpen()
    {
        AnalyticsLogEvent(FirebaseAnalytics.EventAppOpen);
    }

    /// <summary>
    /// The Firebase event name gets an "_open" suffix while UMeng's PageBegin receives the raw
    /// name, so AnalyticsViewOpen(FirebaseKeys.mission) logs "mission_open" and begins page
    /// "mission".
    /// </summary>
    public void AnalyticsViewOpen(string name)
    {
        AnalyticsLogEvent(name + "_open");
        UMengAnalyticesManager.Instance.PageBegin(name);
    }

    /// <summary>
    /// Mirrors AnalyticsViewOpen: "mission" logs "mission_close" and passes the unsuffixed
    /// "mission" to PageEnd.
    /// </summary>
    public void AnalyticsViewClose(string name)
    {
        AnalyticsLogEvent(name + "_close");
        UMengAnalyticesManager.Instance.PageEnd(name);
    }

    public void AnalyticsLogin()
    {
        AnalyticsLogEvent(FirebaseAnalytics.EventLogin);
        UMengAnalyticesManager.Instance.Login();
    }

    /// <summary>
    /// Uses the int overload, sending the day index as the parameter named "date".
    /// </summary>
    public void AnalyticsSign(int dayIndex)
    {
        AnalyticsLogEvent("sign", "date", dayIndex);
        UMengAnalyticesManager.Instance.Sign(dayIndex);
    }

    /// <summary>
    /// The level id goes under Firebase's predefined level-name parameter, as in the other
    /// level-scoped events below.
    /// </summary>
    public void AnalyticsDailyAdd(string levelId)
    {
        AnalyticsLogEvent("daily_add_coin", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.DailyAddCoin(levelId);
    }

    public void AnalyticsDailyHint(string levelId)
    {
        AnalyticsLogEvent("daily_hint", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.DailyHint(levelId);
    }

    public void AnalyticsDailyVideoHint(string levelId)
    {
        AnalyticsLogEvent("daily_hint_video", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.AnalyticsDailyVideoHint(levelId);
    }

    public void AnalyticsDailySettingLogin()
    {
        AnalyticsLogEvent("daily_setting_login");
        UMengAnalyticesManager.Instance.DailySettingLogin();
    }

    /// <summary>
    /// Logs to Firebase only; unlike AnalyticsDailySettingLogin, it makes no UMeng call.
    /// </summary>
    public void AnalyticsDailySettingDaily()
    {
        AnalyticsLogEvent("daily_setting_Daily");
    }

    /// <summary>
    /// Start and end use Firebase's predefined level events, paired with UMeng's StartLevel and
    /// FinishLevel for the same id.
    /// </summary>
    public void AnalyticsLevelStart(string levelId)
    {
        AnalyticsLogEvent(FirebaseAnalytics.EventLevelStart, FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.StartLevel(levelId);
    }

    public void AnalyticsLevelEnd(string levelId)
    {
        AnalyticsLogEvent(FirebaseAnalytics.EventLevelEnd, FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.FinishLevel(levelId);
    }

    public void AnalyticsResetPosition(string levelId)
    {
        AnalyticsLogEvent("reset_position", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.ResetPosition(levelId);
    }

    public void AnalyticsHint(string levelId)
    {
        AnalyticsLogEvent("hint", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.Hint(levelId);
    }

    public void AnalyticsVideoHint(string levelId)
    {
        AnalyticsLogEvent("hint_video", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.VideoHint(levelId);
    }

    public void AnalyticsPlayAdd(string levelId)
    {
        AnalyticsLogEvent("play_add_coin", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.PlayAddCoin(levelId);
    }

    public void AnalyticsPlayBox(string levelId)
    {
        AnalyticsLogEvent("play_box", FirebaseAnalytics.ParameterLevelName, levelId);
        UMengAnalyticesManager.Instance.PlayBox(levelId);
    }

    public void AnalyticsPlaySettingLogin()
    {
        AnalyticsLogEvent("play_setting_login");
        UMengAnalyticesManager.Instance.PlaySettingLogin();
    }

    public void AnalyticsPlaySettingPack()
    {
        AnalyticsLogEvent("play_setting_Pack");
        UMengAnalyticesManager.Instance.PlaySettingPack();
    }

    public void AnalyticsPlaySettingDaily()
    {
        AnalyticsLogEvent("play_setting_Daily");
        UMengAnalyticesManager.Instance.PlaySettingDaily();
    }
    #endregion

    #region 广告
    /// <summary>
    /// The Admob and Vungle methods call the same UMeng methods, AdmobInsertAD or AdmobVideoAd,
    /// with the same position, so only the Firebase event name tells the ad network apart.
    /// </summary>
    public void AnalyticsInsertAD(string pos)
    {
        AnalyticsLogEvent("Admob_interstitial", "Position", pos);
        UMengAnalyticesManager.Instance.AdmobInsertAD(pos);
    }

    public void AnalyticsVideoAD(string pos)
    {
        AnalyticsLogEvent("Admob_video", "Position", pos);
        UMengAnalyticesManager.Instance.AdmobVideoAd(pos);
    }

    /// <summary>
    /// Same as AnalyticsInsertAD except for the Firebase event name "Vungle_interstitial".
    /// </summary>
    public void AnalyticsVungleInsertAD(string pos)
    {
        AnalyticsLogEvent("Vungle_interstitial", "Position", pos);
        UMengAnalyticesManager.Instance.AdmobInsertAD(pos);
    }

    public void AnalyticsVungleVideoAD(string pos)
    {
        AnalyticsLogEvent("Vungle_video", "Position", pos);
        UMengAnalyticesManager.Instance.AdmobVideoAd(pos);
    }

    /// <summary>
    /// Firebase only, with no parameters.
    /// </summary>
    public void AnalyticsVideoAdDiscontinue()
    {
        AnalyticsLogEvent("Admob_video_discontinue");
    }
    #endregion

    #region 设置
    /// <summary>
    /// The status string is forwarded unchanged to both backends under the parameter "status".
    /// </summary>
    public void AnalyticsSoundEffect(string status)
    {
        AnalyticsLogEvent("sound_effect", "status", status);
        UMengAnalyticesManager.Instance.SoundEffect(status);
    }

    public void AnalyticsSound(string status)
    {
        AnalyticsLogEvent("sound", "status", status);
        UMengAnalyticesManager.Instance.Sound(status);
    }

    public void AnalyticsLanguage(string lan)
    {
        AnalyticsLogEvent("language", "language", lan);
        UMengAnalyticesManager.Instance.Language(lan);
    }
    #endregion

    #region 支付
    public void AnalyticsPayBegin(string productId)
    {
        AnalyticsLogEvent("pay_begin", "productId", productId);
        UMengAnalyticesManager.Instance.PayBegin(productId);
    }

    public void AnalyticsPaySuccess(string productId)
    {
        AnalyticsLogEvent("pay_success", "productId", productId);
        UMengAnalyticesManager.Instance.PaySuccess(productId);
    }

    public void AnalyticsPayFail(string productId)
    {
        AnalyticsLogEvent("pay_fail", "productId", productId);
        UMengAnalyticesManager.Instance.PayFail(productId);
    }

    public void AnalyticsPayFailReason(string msg)
    {
        AnalyticsLogEvent("pay_fail_reason", "reason", msg);
        UMengAnalyticesManager.Instance.PayFailReason(msg);
    }
    #endregion

    #region 用户
    /// <summary>
    /// Sets the user id on both Firebase and UMeng, so later events from either backend can be tied
    /// to it.
    /// </summary>
    public void SetUserId(string uid)
    {
        FirebaseAnalytics.SetUserId(uid);
        UMengAnalyticesManager.Instance.SetUserId(uid);
    }

    /// <summary>
    /// Unlike SetUserId, the property goes to Firebase only; the debug line omits the name and
    /// value.
    /// </summary>
    public void SetUserProperty(string name, string property)
    {
        DebugLog("Set user properties.");
        FirebaseAnalytics.SetUserProperty(name, property);
    }
    #endregion
}
