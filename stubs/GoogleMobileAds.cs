// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service: LoadAd makes an ad loaded;
// Show plays a loaded ad at once and uses it up, raising the events the game listens to.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api;

public class AdRequest
{
    public class Builder
    {
        public AdRequest Build() => new AdRequest();
    }
}

public class AdSize
{
    public static readonly AdSize Banner = new AdSize();
}

public enum AdPosition { Top }

public class Reward : EventArgs { }

public class BannerView
{
    public bool isLoaded, isShown;

    public BannerView(string adUnitId, AdSize size, AdPosition position) { }
    public void LoadAd(AdRequest request) => isLoaded = true;
    public void Show() => isShown = isLoaded;
}

public class InterstitialAd
{
    private bool loaded;
    public event EventHandler<EventArgs> OnAdClosed;

    public InterstitialAd(string adUnitId) { }
    public void LoadAd(AdRequest request) => loaded = true;
    public bool IsLoaded() => loaded;

    public void Show()
    {
        if (!loaded) return;
        loaded = false;
        Debug.Log("Interstitial ad shown");
        OnAdClosed?.Invoke(this, EventArgs.Empty);
    }
}

public class RewardBasedVideoAd
{
    internal static RewardBasedVideoAd instance;
    private bool loaded;
    /// <summary>A test's part: the viewer closes the next video before its end, so it gives no reward.</summary>
    public bool closeEarly;
    public event EventHandler<Reward> OnAdRewarded;
    public event EventHandler<EventArgs> OnAdClosed;

    public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
    public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
    public bool IsLoaded() => loaded;

    public void Show()
    {
        if (!loaded) return;
        loaded = false;
        if (!closeEarly) OnAdRewarded?.Invoke(this, new Reward());
        closeEarly = false;
        OnAdClosed?.Invoke(this, EventArgs.Empty);
    }
}
