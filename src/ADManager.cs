/*
 * Shows ads by placement name. On Start it attaches the banner, interstitial, video and Vungle
 * components, reads per-placement settings from an XML resource, then restores the saved show
 * counters. ShowAD checks the placement's config, counts the show, and sends an analytics event
 * whose name depends on whether AdMob has an ad ready. It then hands off to the matching AdMob
 * component; the interstitial and video components fall back to Vungle when nothing is loaded.
 * Counters are written back to PlayerPrefs after every ShowAD call that passes the config check.
 */
using System;
using System.Collections.Generic;
using System.Security;
using LitJson;
using Mono.Xml;
using UnityEngine;
public class ADManager : MonoBehaviour
{
    public static ADManager Instance;
    private const string SAVED_DATA_KEY = "saved_ad_data_key";
    public ADDataSave adSaved;
    public Dictionary<string, ADConfig> adConfigData;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        gameObject.AddComponent<AdmobBannerAds>();
        gameObject.AddComponent<AdmobInterstitialAds>();
        gameObject.AddComponent<AdmobVideoAds>();
        gameObject.AddComponent<VungleAdManager>();
        // A fresh object is created first so counting works when nothing is saved; Load replaces
        // it only when stored JSON exists.
        adSaved = new ADDataSave();
        // Until this runs adConfigData is null, so every ShowAD request before it is ignored.
        LoadADConfig();
        Load();
    }
    private void LoadADConfig()
    {
        string contentStr = Resources.Load<TextAsset>("Config/adConfig").text;
        SecurityParser newSecurity = new SecurityParser();
        newSecurity.LoadXml(contentStr);
        SecurityElement parentElement = newSecurity.ToXml();
        adConfigData = new Dictionary<string, ADConfig>();
        // Each child tagged table becomes one ADConfig; bool.Parse and int.Parse throw on a
        // missing or malformed attribute.
        foreach (SecurityElement item in parentElement.Children)
        {
            if (item.Tag.Equals("table"))
            {
                ADConfig adConfig = new ADConfig();
                adConfig.position = item.Attribute("position");
                adConfig.open = bool.Parse(item.Attribute("open"));
                adConfig.adtype = item.Attribute("adtype");
                adConfig.rate = item.Attribute("rate");
                adConfig.times = int.Parse(item.Attribute("times"));
                adConfig.reward = int.Parse(item.Attribute("reward"));
                // Keyed by position, so a repeated position in the XML makes Dictionary.Add throw.
                adConfigData.Add(item.Attribute("position"), adConfig);
            }
        }
    }
    public void ShowAD(ADType adType, string pos)
    {
        ShowAD(adType, pos, null);
    }
    public void ShowAD(ADType adType, string pos, Action<CallBackType> _callBack)
    {
        // Unknown or closed placements return silently, with no count, no save and no callback, so
        // a caller waiting on _callBack hears nothing.
        if (adConfigData == null || adConfigData.Count == 0 || !adConfigData.ContainsKey(pos) || !adConfigData[pos].open)
        {
            return;
        }
        // The interstitial and video close handlers set this back to false; nothing in the banner
        // component clears it.
        PlayerPrefs.SetString("openAD", "true");
        if (adType == ADType.banner)
        {
            AdmobBannerAds.Instance.ShowBanner();
        }
        else if (adType == ADType.interstitial)
        {
            if (adSaved.insertData.ContainsKey(pos))
            {
                adSaved.insertData[pos]++;
            }
            else
            {
                adSaved.insertData[pos] = 1;
            }
            adSaved.insertTotalCount++;
            // The event name tells AdMob and Vungle shows apart: with nothing loaded,
            // Showinterstitial requests a new ad and plays through Vungle instead.
            if (IsLoaded(adType))
            {
                FirebaseManager.Instance.AnalyticsInsertAD(pos);
            }
            else
            {
                FirebaseManager.Instance.AnalyticsVungleInsertAD(pos);
            }
            AdmobInterstitialAds.Instance.Showinterstitial(_callBack);
        }
        else if (adType == ADType.video)
        {
            // Example: the third video at winContinue makes videoData["winContinue"] 3 and raises
            // videoTotalCount by one.
            if (adSaved.videoData.ContainsKey(pos))
            {
                adSaved.videoData[pos]++;
            }
            else
            {
                adSaved.videoData[pos] = 1;
            }
            adSaved.videoTotalCount++;
            if (IsLoaded(adType))
            {
                FirebaseManager.Instance.AnalyticsVideoAD(pos);
            }
            else
            {
                FirebaseManager.Instance.AnalyticsVungleVideoAD(pos);
            }
            AdmobVideoAds.Instance.ShowRewardBasedVideo(_callBack, pos);
        }
        // Runs for banners too, though a banner show changes no counter.
        Save();
    }
    public bool IsLoaded(ADType adType)
    {
        // Banners are never reported as loaded; this empty branch falls through to false.
        if (adType == ADType.banner)
        {

        }
        else if (adType == ADType.interstitial)
        {
            return AdmobInterstitialAds.Instance.isInterstitialLoaded();
        }
        else if (adType == ADType.video)
        {
            return AdmobVideoAds.Instance.IsVideoLoaded();
        }
        return false;
    }
    public void Save()
    {
        string saveStr = JsonMapper.ToJson(adSaved);
        PlayerPrefs.SetString(SAVED_DATA_KEY, saveStr);
        DebugManager.DebugLog(ClassName.ADManager, "save data：" + saveStr, DebugType.Log);
    }
    public void Load()
    {
        // PlayerPrefs gives an empty string for an absent key, so a first run keeps the fresh
        // object from Start.
        string loadStr = PlayerPrefs.GetString(SAVED_DATA_KEY);
        if (loadStr == null || loadStr.Length == 0)
        {
            return;
        }
        adSaved = JsonMapper.ToObject<ADDataSave>(loadStr);
        DebugManager.DebugLog(ClassName.ADManager, "load data：" + loadStr, DebugType.Log);
    }
}
