/*
 * Wraps one AdMob banner at the top of the screen. Start requests a banner right away. ShowBanner
 * shows the existing view or, when none exists, requests a new one. The event handlers only log,
 * so a failed load is not retried here.
 */
using System;
using UnityEngine;

public class AdmobBannerAds : MonoBehaviour
{
    public static AdmobBannerAds Instance;
    GoogleMobileAds.Api.BannerView bannerView;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        RequestBanner();
    }
    private void RequestBanner()
    {
        // Any previous view is destroyed before the new one replaces it, so only one banner view
        // is held at a time.
        if (bannerView != null)
        {
             bannerView.Destroy();
        }
        string unitId = AdmobConfig.banneraAUnitId;
        // Standard banner size anchored at the top; the unit id comes from AdmobConfig.
        bannerView = new GoogleMobileAds.Api.BannerView(unitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
        bannerView.OnAdLoaded += this.HandleAdLoaded;
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        bannerView.OnAdOpening += this.HandleAdOpened;
        bannerView.OnAdClosed += this.HandleAdClosed;
        bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobBannerAds, "HandleAdLoaded event received", DebugType.Log);
    }
    public void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobBannerAds, "HandleFailedToReceiveAd event received with message: " + args.Message, DebugType.Log);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobBannerAds, "HandleAdOpened event received", DebugType.Log);
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobBannerAds, "HandleAdClosed event received", DebugType.Log);
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobBannerAds, "HandleAdLeftApplication event received", DebugType.Log);
    }

    /// <summary>
    /// ADManager calls this for ADType.banner only after its placement config check passes.
    /// </summary>
    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            RequestBanner();
        }
    }
}
