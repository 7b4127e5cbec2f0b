namespace GoogleMobileAds.Api.Mediation.Vungle
{
    /// <summary>
    /// Provides mediation extra options specific to Vungle and its Admob Mediation SDK.
    /// Reference: https://developers.google.com/admob/android/mediation/vungle
    /// </summary>
    public class VungleInterstitialMediationExtras : VungleMediationExtras
    {
        /// <summary>
        /// The base constructors still run, so Extras begins as an empty dictionary.
        /// </summary>
        public VungleInterstitialMediationExtras() {}

        /// <summary>
        /// Returns the fully qualified java class name of the Android
        /// Vungle Interstitial Mediation extras builder class.
        /// </summary>
        /// <value>string.</value>
        public override string AndroidMediationExtraBuilderClassName
        {
            get
            {
                // Fully qualified Java class name. It must match the Android builder class
                // exactly, package included.
                return
                    "com.google.unity.mediation.vungle.VungleUnityInterstitialExtrasBuilder";
            }
        }
    }
}
