/*
 * Placement names passed as pos to ADManager.ShowAD and on to the video and analytics calls. Each
 * value must equal a position attribute in the ad config XML. A name with no matching row makes
 * ShowAD return without showing or counting anything.
 */
using UnityEngine;

public class ADPosition
{
    public static string applicationPause = "applicationPause";
    public static string levelStart2 = "levelStart2";
    public static string levelStart1 = "levelStart1";
    public static string loginShop = "loginShop";
    public static string loginShopInsert = "loginShopInsert";
    public static string playBox = "playBox";
    public static string dailyWin = "dailyWin";
    public static string hint = "hint";
    public static string freeGift = "freeGift";
    public static string dailyFreeGift = "dailyFreeGift";
    public static string playNewFreeGift = "playNewFreeGift";
    public static string videoRewardDouble = "videoRewardDouble";
    public static string freeGiftInsert = "freeGiftInsert";
    public static string dailyManagerClose = "dailyManagerClose";
    public static string dailyPlayDaily = "dailyPlayDaily";
    public static string packClose = "packClose";
    public static string refreshPosition = "refreshPosition";
    public static string skinExchange = "skinExchange";
    public static string playSettingLogin = "playSettingLogin";
    public static string playSettingPack = "playSettingPack";
    public static string winContinue = "winContinue";
    public static string winVideoContinue = "winVideoContinue";
}
