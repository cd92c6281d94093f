/*
 * Wraps IronSource interstitial ads behind IAd. The constructor subscribes to the SDK's
 * interstitial events once. Repeated calls to update trigger a load whenever no ad is ready. Show
 * filters calls through config and user settings and a frequency counter, then displays a ready
 * ad. Show stores the caller's trigger in _trigger, so the later show, click and close callbacks
 * report to ObdetecSDK under the trigger of the last Show that got past the counter.
 */
using System;
using UnityEngine;

public class AdInterstitialIronSource : IAd
{
    public static string ADEVENT_AdInterstitialLoaded = "adevent_AdInterstitial_adloaded";

    /// <summary>
    /// Guards Init so handlers are attached only once. A second subscription would make every SDK
    /// event run its handler twice.
    /// </summary>
    private bool closed = true;

    private bool inited;

    private bool requesting;

    protected GoogleMobileAds.Api.InterstitialAd _interstitialAd;
    /// <summary>
    /// Holds the SystemClock.Now value at the last show. It stays 0 until the first ad is shown.
    /// </summary>
    private double LastShowInterstitialAd;
    /// <summary>
    /// Counts the calls to Show that passed the eligibility checks since the last attempt to show.
    /// </summary>
    private int showCount;
    private string _trigger;

    public AdInterstitialIronSource()
    {
        Init();
    }

    public void Init()
    {
        if (!inited)
        {
            // The handlers stay attached until clear removes them. clear also resets inited, so
            // Init can subscribe again afterwards.
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            inited = true;

            Debug.Log("ADManager:Inter Init");
        }
    }

    public void Request()
    {

    }

    public bool IsLoaded()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    public bool shouldShowInterstitialAd()
    {
        // This is false before any show, because the stored time is still 0. Otherwise it needs
        // more than 18 * 1000 clock units since the last show. For example, with a last show at
        // 50000, a check at 60000 gives 10000 and returns false, while a check at 70000 gives
        // 20000 and returns true.
        return LastShowInterstitialAd > 1000 && (MonoSingleton<SystemClock>.Instance.Now - LastShowInterstitialAd) > 18 * 1000;
    }

    public void Show(Action callback = null, string trigger = "unknown")
    {
        // These checks return before showCount changes, so blocked calls don't move the frequency
        // counter.
        if (MonoSingleton<DebugConfig>.Instance.NoAd || BaseManager<MUserInfoManager>.Instance.userInfo.noAd >= 1  || BaseManager<MUserInfoManager>.Instance.userInfo.Level <= BaseManager<MUserInfoManager>.Instance.cloudControler.newbieLevel || !BaseManager<MUserInfoManager>.Instance.cloudControler.interstitialAd) return;
        showCount++;
        // Lets only every interstitialAdRate-th eligible call through. With a rate of 3, calls 1
        // and 2 return, and call 3 resets the counter and continues. With a rate of 1 or less,
        // every call continues.
        if (showCount < BaseManager<MUserInfoManager>.Instance.cloudControler.interstitialAdRate)
            return;
        // The counter resets even when no ad turns out to be loaded, so that attempt uses up its
        // turn.
        showCount = 0;
        _trigger = trigger;

        ObdetecSDK.OnInterstitialRequest(trigger, IronSource.Agent.isInterstitialReady());
        if (IsLoaded())
        {
            // The callback runs only when an ad is ready, and it runs before the ad is shown.
            if (callback != null)
            {
                callback();
            }
            LastShowInterstitialAd = MonoSingleton<SystemClock>.Instance.Now;
            IronSource.Agent.showInterstitial();
        }
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
    }
    void InterstitialAdShowSucceededEvent()
    {
        ObdetecSDK.OnInterstitialShow(_trigger);
    }
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdClickedEvent()
    {
        ObdetecSDK.OnInterstitialClick(_trigger);
    }
    void InterstitialAdClosedEvent()
    {
        ObdetecSDK.OnInterstitialClose(_trigger);
    }
    void InterstitialAdReadyEvent()
    {

    }
    void InterstitialAdOpenedEvent()
    {

    }



    public void clear()
    {
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
        
        IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
         
        IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;

        inited = false;
    }


    int updateCount;
    public void update()
    {
        updateCount++;
        // A load is attempted on the 1801st call and then every 1801 calls after that.
        if (updateCount > 30 * 60)
        {
            if (!IronSource.Agent.isInterstitialReady())
            {
                IronSource.Agent.loadInterstitial();
            }
            updateCount = 0;
        }
    }
}
