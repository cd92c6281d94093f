// Stand-in for the ironSource SDK's IronSource agent (global namespace): a blank ad service.
// An ad is always available; showing one raises its opened, (rewarded,) and closed events at once.
public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public bool isInterstitialReady()
    {
        return true;
    }

    public void loadInterstitial()
    {
        IronSourceEvents.RaiseInterstitialAdReady();
    }

    public void showInterstitial()
    {
        IronSourceEvents.RaiseInterstitialAdShown();
    }

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    public void showRewardedVideo()
    {
        IronSourceEvents.RaiseRewardedVideoAdShown();
    }
}

public class IronSourceError
{
}

public class IronSourcePlacement
{
}
