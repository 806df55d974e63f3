using UnityEngine.Events;

/// <summary>
/// The studio's ad wrapper: shows rewarded videos and interstitials through IronSource and hands
/// the rewarded event to the caller that asked, once, and the closed event only to the callers
/// whose ad closed without its reward.
/// </summary>
public class IronSourceManager : PersistentSingleton<IronSourceManager>
{
    private UnityAction onRewarded;
    private UnityAction onClosed;

    protected override void Awake()
    {
        base.Awake();
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
    }

    private void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;
    }

    public void ShowRewardedAds(UnityAction onRewarded)
    {
        this.onRewarded = onRewarded;
        IronSource.Agent.showRewardedVideo();
    }

    public void AddRewardedClosedListenner(UnityAction onClosed)
    {
        this.onClosed += onClosed;
    }

    public void ShowInterstitialAd()
    {
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
        IronSource.Agent.loadInterstitial();
    }

    private void OnRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        var action = onRewarded;
        onRewarded = null;
        onClosed = null;
        action?.Invoke();
    }

    private void OnRewardedVideoAdClosed()
    {
        var action = onClosed;
        onClosed = null;
        action?.Invoke();
    }
}
