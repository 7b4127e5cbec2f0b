/*
 * Keeps a second set of ad-related player data, AdSave, as JSON in PlayerPrefs under its own key,
 * apart from ADManager's counters. The data is loaded once in Start and written only when
 * SaveAdData is called, so changes to adSaved are lost unless a caller saves them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class AdSave
{
    public int refreshPosNum = 0;
    /// <summary>
    /// 开始打开按钮免费广告
    /// </summary>
    public Dictionary<string, string> playFreeAds = new Dictionary<string, string>();
    /// <summary>
    /// 开始界面免费次数
    /// </summary>
    public List<int> playFreeGiftAds = new List<int>();
    /// <summary>
    /// 开始打开按钮免费广告
    /// </summary>
    public Dictionary<string, string> playNewFreeAds = new Dictionary<string, string>();
    /// <summary>
    /// 开始界面免费次数
    /// </summary>
    public List<int> playNewFreeGiftAds = new List<int>();
    /// <summary>
    /// daily开始打开按钮免费广告
    /// </summary>
    public Dictionary<string, string> dailyPlayFreeAds = new Dictionary<string, string>();
    /// <summary>
    /// dailyp开始界面免费次数
    /// </summary>
    public List<int> dailyPlayFreeGiftAds = new List<int>();
    /// <summary>
    /// dailyHint视频
    /// </summary>
    public Dictionary<string, int> dailyHintVideoAds = new Dictionary<string, int>();
    /// <summary>
    /// hint视频
    /// </summary>
    public Dictionary<string, int> hintVideoAds = new Dictionary<string, int>();
    /// <summary>
    /// loginShop视频
    /// </summary>
    public Dictionary<string, int> loginShopVideoAds = new Dictionary<string, int>();
    public List<int> playOpenAds = new List<int>();
    public List<int> playNewOpenAds = new List<int>();
}
public class AdSavedManager : MonoBehaviour
{
    public static AdSavedManager Instance;
    private string adDataKey = "ad_data_key";
    /// <summary>
    /// Starts as an empty AdSave so callers have data even before Start; LoadAdData replaces the
    /// whole object rather than merging into it.
    /// </summary>
    public AdSave adSaved = new AdSave();
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        LoadAdData();
    }
    /// <summary>
    /// 保存本地数据
    /// </summary>
    public void SaveAdData()
    {
        string saveStr = JsonMapper.ToJson(adSaved);
        PlayerPrefs.SetString(adDataKey, saveStr);
        DebugManager.DebugLog(ClassName.PlayManager, "save data：" + saveStr, DebugType.Log);
    }
    private void LoadAdData()
    {
        string loadStr = PlayerPrefs.GetString(adDataKey);
        // An absent key yields an empty string, which leaves the default object in place.
        if (loadStr == null || loadStr.Length == 0)
        {
            return;
        }
        DebugManager.DebugLog(ClassName.PlayManager, "load data：" + loadStr, DebugType.Log);
        // Logged before parsing, so malformed JSON still appears in the log before ToObject fails.
        adSaved = JsonMapper.ToObject<AdSave>(loadStr);
    }
}
