using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required for any loader object that loads native templates ads.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Returns nothing; the result arrives only through the two events above.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
