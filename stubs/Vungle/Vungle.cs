// Stand-in for the Vungle Unity SDK (Vungle, AdFinishedEventArgs): a network that always has an ad; playAd starts it at once and finishes it, fully watched, on the next frame.
using System;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
}

public class Vungle
{
    /// <summary>Test hook: while set, no placement has an ad.</summary>
    public static bool NoFill;

    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    static Vungle()
    {
        Host.OnReset += () =>
        {
            NoFill = false;
            onAdStartedEvent = null;
            onAdFinishedEvent = null;
        };
    }

    public static void init(string appId)
    {
    }

    public static bool isAdvertAvailable(string placementID)
    {
        return !NoFill;
    }

    public static void playAd(string placementID)
    {
        if (NoFill) return;
        Debug.Log("[Ads] vungle " + placementID + " shown");
        if (onAdStartedEvent != null) onAdStartedEvent(placementID);
        Host.NextFrame(() =>
        {
            if (onAdFinishedEvent != null) onAdFinishedEvent(placementID, new AdFinishedEventArgs { IsCompletedView = true });
        });
    }
}
