namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Specifies natively built ads supported by the Mobile Ads SDK.
	/// </summary>
	public enum NativeAdType
	{
        /// <summary>
        /// Custom template AdLoader.
        /// </summary>
        CustomTemplate
    }
}
