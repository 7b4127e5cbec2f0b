// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.MobileAds): SDK set-up calls, plus the test hooks and the record of ads shown.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        /// <summary>Test hook: the next LoadAd of any kind reports OnAdFailedToLoad.</summary>
        public static bool FailNextLoad;
        /// <summary>Test hook: while set, every LoadAd reports OnAdFailedToLoad.</summary>
        public static bool NoFill;
        /// <summary>Test hook: the next rewarded video closes without OnAdRewarded.</summary>
        public static bool CloseNextVideoBeforeReward;
        /// <summary>Every ad shown, in order: "banner", "interstitial" or "video".</summary>
        public static readonly List<string> Shown = new List<string>();

        static MobileAds()
        {
            Host.OnReset += () =>
            {
                FailNextLoad = false;
                NoFill = false;
                CloseNextVideoBeforeReward = false;
                Shown.Clear();
            };
        }

        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }

        /// <summary>Reports the outcome of a load on the next frame, unless the ad is destroyed by then.</summary>
        internal static void Load(System.Func<bool> alive, System.Action loaded, System.Action<AdFailedToLoadEventArgs> failed)
        {
            bool fail = FailNextLoad || NoFill;
            FailNextLoad = false;
            Host.NextFrame(() =>
            {
                if (!alive()) return;
                if (fail) failed(new AdFailedToLoadEventArgs { Message = "No fill" });
                else loaded();
            });
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class Reward : System.EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeTemplateAd
    {
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public abstract class VungleMediationExtras : MediationExtras
    {
        public override string IOSMediationExtraBuilderClassName
        {
            get { return "VungleExtrasBuilder"; }
        }
    }
}
