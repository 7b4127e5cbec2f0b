/*
 * Filters console logging by the class that sends it: DebugLog drops messages from any ClassName
 * in debugOffKey and prints the rest as "name : msg" at the chosen level. It reads the Instance
 * set in Awake, so calling it before this component wakes throws a NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DebugManager : MonoBehaviour
{


    public static DebugManager Instance;

    /// <summary>
    /// Senders whose messages are dropped; filled only in Awake.
    /// </summary>
    private List<ClassName> debugOffKey = new List<ClassName>();
    void Awake()
    {
        Instance = this;
        // Of the senders listed, GameManager is muted, so the JSON it logs on every save never
        // prints.
        debugOffKey.Add(ClassName.GameManager);
        debugOffKey.Add(ClassName.LoginBottomBtnManager);
        debugOffKey.Add(ClassName.LanguageManager);
        debugOffKey.Add(ClassName.ResourceManager);
        debugOffKey.Add(ClassName.DailyManager);
        debugOffKey.Add(ClassName.SkinManager);
        debugOffKey.Add(ClassName.WindowManager);
        debugOffKey.Add(ClassName.PlayManager);
        debugOffKey.Add(ClassName.SignManager);
        debugOffKey.Add(ClassName.Request);

        debugOffKey.Add(ClassName.MissionDataManager);
        debugOffKey.Add(ClassName.DailyTaskDataManager);
        debugOffKey.Add(ClassName.FirebaseManager);
        debugOffKey.Add(ClassName.UMengAnalyticesManager);
        debugOffKey.Add(ClassName.Dummy);
        //广告
        debugOffKey.Add(ClassName.AdmobBannerAds);
        debugOffKey.Add(ClassName.AdmobInterstitialAds);
        debugOffKey.Add(ClassName.AdmobVideoAds);
    }

    public static void DebugLog(ClassName name, string msg,DebugType debugType = DebugType.Log)
    {
        if (Instance.debugOffKey.Contains(name))
        {
            return;
        }

        // Any value other than Warning or Error logs as a plain message.
        switch (debugType)
        {
            case DebugType.Warning:
                Debug.LogWarning(name + " : " + msg);
                break;
            case DebugType.Error:
                Debug.LogError(name + " : " + msg);
                break;
            case DebugType.Log:
            default:
                {
                    Debug.Log(name + " : " + msg);
                    break;
                }
        }
    }
}
