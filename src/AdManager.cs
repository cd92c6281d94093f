/*
 * Central access point for ad settings and ad objects. Init fills the ad unit ids that the ad
 * classes read when they build their ads, and the three properties create each ad wrapper on first
 * use. A cooldown for the rewarded ad is kept as a start stamp in PlayerPrefs and compared with
 * SystemClock.Now against AdRecoverSpan. ShowRewardAd links a caller's reward action to the
 * rewarded wrapper's OnAdFinish and reports, with its trigger, whether an ad was available.
 */
using System;
using UnityEngine;

public class AdManager
{
    public string AppId;
    public string banner_adUnitId;
    public string interstitial_adUnitId;
    public string reward1_adUnitId;
    public string reward2_adUnitId;
    
    private AdForRewardIronSource _adForReward;

    private AdBannerView _adBannerView;

    private AdInterstitialIronSource _adInterstitial;

    public AdForRewardIronSource adForReward
    {
        get
        {
            if (_adForReward == null)
            {
                _adForReward = new AdForRewardIronSource();
            }

            return _adForReward;
        }
    }

    public AdBannerView adBannerView
    {
        get
        {
            if (_adBannerView == null)
            {
                _adBannerView = new AdBannerView();
            }

            return _adBannerView;
        }
    }

    public AdInterstitialIronSource adInterstitial
    {
        get
        {
            if (_adInterstitial == null)
            {
                _adInterstitial = new AdInterstitialIronSource();
            }

            return _adInterstitial;
        }
    }

    public void Init()
    {
        AppId = "YOUR_ADMOB_APP_ID";//正式

        banner_adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        interstitial_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        reward1_adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        reward2_adUnitId = string.Empty;
    }

    private static AdManager _instance;
    public static AdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 领取体力
    /// </summary>
    public int StartRecoverRewardAd
    {
        get
        {
            return PlayerPrefs.GetInt("StartRecoverRewardAd", 0);
        }
        set
        {
            PlayerPrefs.SetInt("StartRecoverRewardAd", value);
        }
    }

    /// <summary>
    /// Cooldown length, in the same units as SystemClock.Now. AdRecoverd needs Now minus the stamp
    /// to be at least 300.
    /// </summary>
    private int AdRecoverSpan = 300;

    public bool AdRecoverd()
    {
        if (MonoSingleton<SystemClock>.Instance.Now - StartRecoverRewardAd < AdRecoverSpan)
        {
            return false;
        }
        return true;
    }

    public void ConsumeAd()
    {
        StartRecoverRewardAd = (int)MonoSingleton<SystemClock>.Instance.Now;
    }

    /// <summary>
    /// Example: a stamp of 1000 and a Now of 1120 give a gap of 120, so 300 - 120 = 180 remains. At
    /// a Now of 1300 the gap reaches 300 and the result is 0.
    /// </summary>
    public int getRecoverTime()
    {
        if (!AdRecoverd())
        {
            return AdRecoverSpan - (int)(MonoSingleton<SystemClock>.Instance.Now - StartRecoverRewardAd);
        }
        else
        {
            return 0;
        }
    }

    public void ShowRewardAd(Action OnADOpen, Action OnRewardSucess, string _trigger = "unknown")
    {
        // The DebugConfig flag grants the reward at once, without touching any ad or reporting the
        // attempt.
        if (MonoSingleton<DebugConfig>.Instance.RewardSucess)
        {
            if (OnRewardSucess != null)
            {
                OnRewardSucess();
            }
            return;
        }

        if (Instance.adForReward.IsLoaded())
        {
            // OnAdFinish is assigned before Show so the rewarded event finds it. OnADOpen runs
            // right after the Show call returns, not on the ad's own open event.
            Instance.adForReward.OnAdFinish = () =>
            {
                if (OnRewardSucess != null)
                {
                    OnRewardSucess();
                }
            };
            Instance.adForReward.Show(null, _trigger);
            if (OnADOpen != null)
            {
                OnADOpen();
            }
            ObdetecSDK.OnRewardRequest(_trigger, true);
        }
        else
        {
            // With no loaded ad, the player sees text 10004 in the cached language and the attempt
            // is reported as failed.
            MonoSingleton<UiManager>.Instance.ShowMessage(BaseManager<LanguageManager>.
                    Instance.GetText(
                        10004,
                        BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language));
            ObdetecSDK.OnRewardRequest(_trigger, false);
        }
    }
}
