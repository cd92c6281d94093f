// Stand-in for the ironSource SDK's IronSourceEvents (global namespace): the static events the game
// subscribes to, raised by the blank IronSource agent.
using System;

public static class IronSourceEvents
{
#pragma warning disable 0067 // the blank service never fails and is never clicked
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
#pragma warning restore 0067
    public static event Action onInterstitialAdReadyEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;

    internal static void RaiseInterstitialAdReady()
    {
        onInterstitialAdReadyEvent?.Invoke();
    }

    /// <summary>
    /// All three events run in turn before showInterstitial returns, whereas the real SDK reports
    /// them later through native callbacks.
    /// </summary>
    internal static void RaiseInterstitialAdShown()
    {
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoAdShown()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}
