/*
 * Drives the AdMob rewarded video through the SDK's shared RewardBasedVideoAd instance. Start
 * initializes the SDK, hooks the handlers once and loads a video. ShowRewardBasedVideo resets the
 * reward flag, stores the callback and placement, then shows the loaded video or falls back to
 * Vungle. The rewarded and closed events decide the outcome. A reward advances missions and daily
 * tasks and logs analytics. A close without a reward counts as an interrupted view in ADManager's
 * saved data.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobVideoAds : MonoBehaviour
{
    public static AdmobVideoAds Instance;
    RewardBasedVideoAd rewardBasedVideo;
    Action<CallBackType> callBack;
    bool isRewarded;//是否是播放结束，否则是中断
    string pos = string.Empty;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        GoogleMobileAds.Api.MobileAds.SetiOSAppPauseOnBackground(true);
        GoogleMobileAds.Api.MobileAds.Initialize(appId);
        LoadBaseVideo();
        isRewarded = false;
        RequestRewardVideo();
    }
    private void LoadBaseVideo()
    {
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "视频初始化", DebugType.Log);
        // RewardBasedVideoAd.Instance is one shared object, so handlers are attached to it here
        // once rather than on every request.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }
    private void RequestRewardVideo()
    {
        if (rewardBasedVideo == null)
        {
            LoadBaseVideo();
        }
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, AdmobConfig.rewardVideoAUnitId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "HandleRewardBasedVideoLoaded event received", DebugType.Log);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message, DebugType.Log);
    }
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "HandleRewardBasedVideoOpened event received", DebugType.Log);
    }
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "HandleRewardBasedVideoStarted event received", DebugType.Log);
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "HandleRewardBasedVideoClosed event received", DebugType.Log);
        // Example: reward then close sends Rewarded only, because the reward handler nulls the
        // callback; a close with no reward sends Closed and adds one to videoDiscontinueCount.
        if (!isRewarded)
        {
            //统计广告中断
            ADManager.Instance.adSaved.videoDiscontinueCount++;
            ADManager.Instance.Save();
        }
        if (callBack != null)
        {
            callBack(CallBackType.Closed);
        }
        PlayerPrefs.SetString("openAD", "false");
        // A shown video is used up, so the next one is fetched now.
        RequestRewardVideo();
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type, DebugType.Log);
        if (callBack != null)
        {
            callBack(CallBackType.Rewarded);
        }
        // The close handler reads this flag to tell a finished view from an interrupted one.
        isRewarded = true;
        callBack = null;
        MissionDataManager.Instance.finishedMission(MissionType.getVideoReward, 1);
        DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.getVideoReward, 1);
        // pos is the placement stored by the most recent ShowRewardBasedVideo call.
        UMengAnalyticesManager.Instance.AdmobVideoRewarded(pos);
    }
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        DebugManager.DebugLog(ClassName.AdmobVideoAds, "HandleRewardBasedVideoLeftApplication event received", DebugType.Log);
    }
    public void ShowRewardBasedVideo(Action<CallBackType> _callBack, string pos)
    {
        // Reset on every show, so a reward from an earlier video cannot mark this one as finished.
        isRewarded = false;
        callBack = _callBack;
        this.pos = pos;
        if (IsVideoLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // A new video is fetched for next time while this show goes to Vungle with the same
            // callback and placement.
            RequestRewardVideo();
            VungleAdManager.Instance.PlayRewardAd(_callBack, pos);
        }
    }
    public bool IsVideoLoaded()
    {
        // rewardBasedVideo is assigned in Start, so this relies on Start having run.
        return rewardBasedVideo.IsLoaded();
    }
}
