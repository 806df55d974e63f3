// Stand-in for the IronSource ads SDK (an ad service): a rewarded video or an interstitial shows
// at once; a rewarded video reports itself watched (unless TestSkips is set) and closed on the
// next frame, as the SDK calls back after the ad.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourcePlacement
{
    readonly string name, rewardName; readonly int amount;
    public IronSourcePlacement(string name, string rewardName, int amount) { this.name = name; this.rewardName = rewardName; this.amount = amount; }
}

public class IronSourceError
{
    readonly int code; readonly string description;
    public IronSourceError(int code, string description) { this.code = code; this.description = description; }
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;

    /// <summary>Set by a test (or `call`): the viewer closes each rewarded video before its end, so only its closed event comes.</summary>
    public static bool TestSkips;

    internal static void RewardedShown(string placement)
    {
        if (!TestSkips) onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement(placement, "reward", 1));
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    /// <summary>How many interstitials were shown.</summary>
    public int InterstitialsShown { get; private set; }

    public bool isRewardedVideoAvailable() => true;
    public void showRewardedVideo() => showRewardedVideo("DefaultRewardedVideo");
    public void showRewardedVideo(string placement)
    {
        Debug.Log("[Ads] rewarded video " + placement);
        Engine.NextFrame(() => IronSourceEvents.RewardedShown(placement));
    }

    public void loadInterstitial() { }
    public bool isInterstitialReady() => true;
    public void showInterstitial() => showInterstitial("DefaultInterstitial");
    public void showInterstitial(string placement)
    {
        InterstitialsShown++;
        Debug.Log("[Ads] interstitial " + placement);
    }
}
