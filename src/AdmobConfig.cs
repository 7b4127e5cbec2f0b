/// <summary>
/// Empty AdConfig type, plus AdmobConfig's static AdMob unit ids read by the ad loaders.
/// </summary>
public class AdConfig
{
}
public class AdmobConfig
{
    public static string banneraAUnitId = string.Empty;
    public static string interstitialAUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public static string rewardVideoAUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
}
