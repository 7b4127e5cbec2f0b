/*
 * Owns the AdMob interstitial and the caller's completion callback. Start initializes the Mobile
 * Ads SDK, builds the ad object with its handlers and loads the first ad. Showinterstitial plays
 * the ad when one is loaded; otherwise it requests a new one and passes the callback to Vungle. On
 * close the stored callback receives Closed, the openAD flag is cleared and the next ad is
 * requested.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
public class AdmobInterstitialAds : MonoBehaviour
{
    public static AdmobInterstitialAds Instance;
    InterstitialAd interstitial;
    public Action<CallBackType> callBack;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        GoogleMobileAds.Api.MobileAds.SetiOSAppPauseOnBackground(true);
        // The SDK is initialized with the app id before any ad object is created.
        GoogleMobileAds.Api.MobileAds.Initialize(appId);
        // LoadInterstitial only creates the object and hooks events; RequestInterstitial is what
        // actually fetches an ad.
        LoadInterstitial();
        RequestInterstitial();
    }
    private void LoadInterstitial()
    {
        // The old ad object is destroyed before a new one with its own handlers replaces it.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        string interstitialAUnitId = AdmobConfig.interstitialAUnitId;
        interstitial = new InterstitialAd(interstitialAUnitId);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
    }
    private void RequestInterstitial()
    {
        if (interstitial == null)
        {
            LoadInterstitial();
        }
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobInterstitialAds, "HandleInterstitialLoaded event received", DebugType.Log);
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobInterstitialAds, "HandleInterstitialFailedToLoad event received with message: " + args.Message, DebugType.Log);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobInterstitialAds, "HandleInterstitialOpened event received", DebugType.Log);
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobInterstitialAds, "HandleInterstitialClosed event received", DebugType.Log);
        // Clearing the callback after one call keeps a later close from reaching the same caller
        // twice.
        if (callBack != null)
        {
            callBack(CallBackType.Closed);
        }
        callBack = null;
        PlayerPrefs.SetString("openAD", "false");
        // A shown interstitial is used up, so the next one is fetched now.
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobInterstitialAds, "HandleInterstitialLeftApplication event received", DebugType.Log);
    }
    public void Showinterstitial(Action<CallBackType> _callBack)
    {
        callBack = _callBack;
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            // With a loaded ad, the caller hears interstitial at once and Closed later from the
            // close handler.
            if (_callBack != null)
            {
                callBack(CallBackType.interstitial);
            }
        }
        else
        {
            // A new ad is fetched for next time while this show goes to Vungle with the same
            // callback.
            RequestInterstitial();
            VungleAdManager.Instance.PlayInsertAd(_callBack);
        }
    }
    public bool isInterstitialLoaded()
    {
        if (interstitial != null && interstitial.IsLoaded())
            return true;
        return false;
    }
}
