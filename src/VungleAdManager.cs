using System;
using UnityEngine;

/// <summary>
/// The fallback when AdMob has nothing loaded: one Vungle interstitial placement and one rewarded
/// placement. Callers get the same answers as from AdMob: an interstitial Opened then Closed, a
/// video Rewarded (or Closed when cut short), FailedToLoad when Vungle has no ad either.
/// </summary>
public class VungleAdManager : MonoBehaviour
{
    public static VungleAdManager Instance;
    private const string appId = "YOUR_VUNGLE_APP_ID";
    private const string insertPlacement = "INTERSTITIAL";
    private const string videoPlacement = "REWARDED";
    private Action<CallBackType> callBack;
    private string pos = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Vungle.onAdStartedEvent += HandleAdStarted;
        Vungle.onAdFinishedEvent += HandleAdFinished;
        Vungle.init(appId);
    }

    void OnDestroy()
    {
        Vungle.onAdStartedEvent -= HandleAdStarted;
        Vungle.onAdFinishedEvent -= HandleAdFinished;
    }

    public void PlayInsertAd(Action<CallBackType> callBack)
    {
        if (PlayAd(insertPlacement, callBack, string.Empty))
        {
            UMengAnalyticesManager.Instance.VungleInsertAD(string.Empty);
        }
    }

    public void PlayRewardAd(Action<CallBackType> callBack, string pos)
    {
        if (PlayAd(videoPlacement, callBack, pos))
        {
            UMengAnalyticesManager.Instance.VungleVideoAd(pos);
        }
    }

    private bool PlayAd(string placement, Action<CallBackType> _callBack, string _pos)
    {
        if (!Vungle.isAdvertAvailable(placement))
        {
            if (_callBack != null)
            {
                _callBack(CallBackType.FailedToLoad);
            }
            return false;
        }
        callBack = _callBack;
        pos = _pos;
        Vungle.playAd(placement);
        return true;
    }

    private void HandleAdStarted(string placement)
    {
        // Only the interstitial reports its opening: video callers take any answer but Rewarded as the end.
        if (placement == insertPlacement && callBack != null)
        {
            callBack(CallBackType.Opened);
        }
    }

    private void HandleAdFinished(string placement, AdFinishedEventArgs args)
    {
        Action<CallBackType> finished = callBack;
        callBack = null;
        PlayerPrefs.SetString("openAD", "false");
        if (placement == videoPlacement && args.IsCompletedView)
        {
            UMengAnalyticesManager.Instance.VungleVideoRewarded(pos);
            if (finished != null)
            {
                finished(CallBackType.Rewarded);
            }
        }
        else if (finished != null)
        {
            finished(CallBackType.Closed);
        }
    }
}
