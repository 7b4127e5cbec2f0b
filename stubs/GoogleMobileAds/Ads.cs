// Stand-in for the Google Mobile Ads SDK ad formats (BannerView, InterstitialAd, RewardBasedVideoAd): a network that always has an ad, answering through the SDK's events on later frames.
using System;
using UnityEngine;

// Events this network never raises (nobody taps the ad) are declared for the handlers the code adds.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    /// <summary>Loads on the next frame; Show only records the banner as shown.</summary>
    public class BannerView
    {
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            MobileAds.Load(() => !destroyed,
                () => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); },
                e => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, e); });
        }

        public void Show()
        {
            MobileAds.Shown.Add("banner");
            Debug.Log("[Ads] banner shown");
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }

    /// <summary>Show opens the ad at once and closes it on the next frame, after which the next ad is ready.</summary>
    public class InterstitialAd
    {
        private bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            MobileAds.Load(() => !destroyed,
                () => { loaded = true; if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); },
                e => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, e); });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            MobileAds.Shown.Add("interstitial");
            Debug.Log("[Ads] interstitial shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            Host.NextFrame(() =>
            {
                if (!destroyed && OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
                loaded = true;
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }

    /// <summary>
    /// The one rewarded-video object: Show opens and starts the video at once; on the next frame
    /// it rewards (unless a test set MobileAds.CloseNextVideoBeforeReward) and closes, and the next
    /// video is ready.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        static RewardBasedVideoAd()
        {
            // A reset engine starts with a new instance, without the handlers of destroyed components.
            Host.OnReset += () => instance = new RewardBasedVideoAd();
        }

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            MobileAds.Load(() => this == instance,
                () => { loaded = true; if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); },
                e => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, e); });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            bool reward = !MobileAds.CloseNextVideoBeforeReward;
            MobileAds.CloseNextVideoBeforeReward = false;
            MobileAds.Shown.Add("video");
            Debug.Log("[Ads] video shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            Host.NextFrame(() =>
            {
                if (this != instance) return;
                if (reward && OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
                loaded = true;
            });
        }
    }
}
