using System;
using UnityEngine;

/// <summary>
/// The fallback when AdMob has nothing loaded. No Vungle SDK is part of this build, so each request
/// is only logged and answered FailedToLoad.
/// </summary>
public class VungleAdManager : MonoBehaviour
{
    public static VungleAdManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void PlayInsertAd(Action<CallBackType> callBack)
    {
        UMengAnalyticesManager.Instance.VungleInsertAD(string.Empty);
        if (callBack != null)
        {
            callBack(CallBackType.FailedToLoad);
        }
    }

    public void PlayRewardAd(Action<CallBackType> callBack, string pos)
    {
        UMengAnalyticesManager.Instance.VungleVideoAd(pos);
        if (callBack != null)
        {
            callBack(CallBackType.FailedToLoad);
        }
    }
}
