/*
 * Event arguments carrying a settable CustomNativeTemplateAd, null until assigned.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeEventArgs() {}

        public CustomNativeTemplateAd nativeAd {get; set;}
    }
}
