/*
 * Manages one Google Mobile Ads InterstitialAd for the ad unit set in AdManager. The constructor
 * runs Init, which creates the ad and hooks its load, open, close and leave callbacks. Request
 * loads the ad, Show displays it once loaded, and clear unhooks and destroys it. The requesting
 * and closed flags, set here and reset by the callbacks, keep update from starting a load while
 * one is pending or an ad is open. Unlike the rewarded ad, Show has no level check; the level gate
 * applies only to the automatic retries in update.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdInterstitial : IAd
{
    public static string ADEVENT_AdInterstitialLoaded = "adevent_AdInterstitial_adloaded";

    private bool inited;

    private bool requesting;

    private AdRequest adRequest;

    protected InterstitialAd _interstitialAd;

    private int updateCount = 0;

    private bool closed = true;

    public AdInterstitial()
    {
        Init();
    }
    
        
    public void Init()
    {
        // Guarded by inited, so the constructor and Request can both call it. After clear it
        // builds a new InterstitialAd and request.
        if (!inited)
        {
            adRequest = new AdRequest.Builder().Build();
            adRequest.TestDevices.Add("YOUR_TEST_DEVICE_ID");
            _interstitialAd = new GoogleMobileAds.Api.InterstitialAd(AdManager.Instance.interstitial_adUnitId);
            _interstitialAd.OnAdLoaded += this.Interstitial_HandleOnAdLoaded;
            _interstitialAd.OnAdFailedToLoad += this.Interstitial_HandleOnAdFailedToLoad;
            _interstitialAd.OnAdOpening += this.Interstitial_HandleOnAdOpening;
            _interstitialAd.OnAdClosed += this.Interstitial_HandleOnAdClosed;
            _interstitialAd.OnAdLeavingApplication += this.Interstitial_HandleOnAdLeavingApplication;
            inited = true;
            Debug.Log("ADManager:Inter Init");
        }
    }

    public void Request()
    {
        // Re-creating the ad here lets Request work after clear has destroyed it.
        if (!inited)
        {
            Init();
        }
        
        if (requesting)
        {
            return;
        }
        
        Debug.Log("ADManager:Inter Request Start");
        // The flag goes up before LoadAd, so a second Request during the load returns at the check
        // above. The loaded or failed handler lowers it again.
        requesting = true;
        _interstitialAd.LoadAd(adRequest);
        Debug.Log("ADManager:Inter Request End");
    }

    public bool IsLoaded()
    {
        return _interstitialAd.IsLoaded();
    }

    public void Show(Action callback, string trigger = "unknown")
    {
        if (_interstitialAd.IsLoaded())
        {
            Debug.Log("ADManager:Inter Show Start");
            // Marking the ad open here stops update from reloading between Show and the opening
            // callback; the closed handler sets it back.
            closed = false;
            _interstitialAd.Show();
            Debug.Log("ADManager:Inter Show");
        }
        else
        {
            Debug.Log("ADManager:Inter No Ad");
        }
    }
    
    private void Interstitial_HandleOnAdLoaded(System.Object sender, System.EventArgs args)
    {
        requesting = false;
        Debug.Log("ADManager:Inter Loaded");
    }

    private void Interstitial_HandleOnAdFailedToLoad(System.Object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        requesting = false;
        Debug.Log("ADManager:Inter Loaded Fail");
    }

    private void Interstitial_HandleOnAdOpening(System.Object sender, System.EventArgs args)
    {
        closed = false;
        Debug.Log("ADManager:Inter Openning");
    }

    private void Interstitial_HandleOnAdClosed(System.Object sender, System.EventArgs args)
    {
        closed = true;
        Debug.Log("ADManager:Inter Closed");
    }

    private void Interstitial_HandleOnAdLeavingApplication(System.Object sender, System.EventArgs args)
    {

    }


    public void clear()
    {
        _interstitialAd.OnAdLoaded -= this.Interstitial_HandleOnAdLoaded;
        _interstitialAd.OnAdFailedToLoad -= this.Interstitial_HandleOnAdFailedToLoad;
        _interstitialAd.OnAdOpening -= this.Interstitial_HandleOnAdOpening;
        _interstitialAd.OnAdClosed -= this.Interstitial_HandleOnAdClosed;
        _interstitialAd.OnAdLeavingApplication -= this.Interstitial_HandleOnAdLeavingApplication;
        // Lowering inited makes the next Init or Request build a new InterstitialAd rather than
        // reuse the destroyed one.
        _interstitialAd.Destroy();
        inited = false;
    }
    
    public void update()
    {
        if (!inited)
        {
            return;
        }
        
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < CommonSingleton<GameData>.Instance.ShowAdLevel)
        {
            return;
        }

        
        // Same cadence as the rewarded ad: the first check comes on the 600th call, then every 599
        // calls, since updateCount restarts at 1.
        updateCount++;
        if (updateCount < 600)
        {
            return;
        }

        updateCount = 1;
        if (!_interstitialAd.IsLoaded())
        {
            if (!requesting && closed)
            {
                Request();
            }
        }
    }
}
