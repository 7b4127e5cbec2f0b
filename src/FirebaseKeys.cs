/*
 * Holds ten public static strings shared app-wide as named keys; they are neither const nor
 * readonly, so any assignment changes the value every later reader sees.
 */
using Firebase.Analytics;

public class FirebaseKeys
{
    public static string loginSetting = "setting_login";
    public static string loginShop = "shop_login";
    public static string loginDaily = "daily";
    public static string playGuide = "play_guide";
    public static string playSetting = "play_setting";
    public static string playSettingSetting = "play_setting_setting";
    public static string dailyHelp = "daily_help";
    public static string dailySetting = "daily_setting";
    public static string mission = "mission";
    public static string dailyTask = "daily_task";
}
