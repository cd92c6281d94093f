/*
 * Drives the shared RewardBasedVideoAd singleton: the constructor runs Init, which builds the
 * request and subscribes every handler, and Request starts a load. Show plays the video once it is
 * loaded and the player's level reaches ShowAdLevel. The reward is delivered through OnAdFinish,
 * which the caller sets before Show and the rewarded handler invokes once. The requesting and
 * closed flags, kept by Request, Show and the handlers, let update retry a load only when none is
 * running and no ad is on screen.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdForReward : IAd
{
    public static string ADEVENT_AdmobAdRewarded_Coin = "adevent_AdForCoin_adrewarded";

    public static string ADEVENT_AdLoaded = "adevent_AdForCoin_adloaded";

    private bool inited;

    private bool requesting;
    
    private AdRequest adRequest;

    /// <summary>
    /// Set by the caller before Show. It is cleared after one call in the rewarded handler and
    /// again on close, so each ad needs its callback set anew.
    /// </summary>
    public Action OnAdFinish;

    protected RewardBasedVideoAd _rewardVideo;

    private int updateCount = 0;

    private bool closed = true;

    public AdForReward()
    {
        if (!inited)
        {
            Init();
        }
    }

    /// <summary>
    /// Init has no inited guard of its own, so calling it a second time without clear attaches all
    /// seven handlers to the shared instance again.
    /// </summary>
    public void Init()
    {
        // 初始化AdRequest的参数
        adRequest = new AdRequest.Builder().Build();
        // 这里填上自己测试的设备Id,可以加载出测试的广告
        adRequest.TestDevices.Add("YOUR_TEST_DEVICE_ID");
        // 得到RewardBasedVideoAd实例
        _rewardVideo = RewardBasedVideoAd.Instance;
        _rewardVideo.OnAdLoaded += this.Reward_HandleBasedVideoLoaded;
        _rewardVideo.OnAdFailedToLoad += this.Reward_HandleBasedVideoFailedToLoad;
        _rewardVideo.OnAdOpening += this.Reward_HandleBasedVideoOpened;
        _rewardVideo.OnAdStarted += this.Reward_HandleBasedVideoStarted;
        _rewardVideo.OnAdRewarded += this.Reward_HandleBasedVideoRewarded;
        _rewardVideo.OnAdClosed += this.Reward_HandleBasedVideoClosed;
        _rewardVideo.OnAdLeavingApplication += this.Reward_HandleBasedVideoLeftApplication;
        
        inited = true;
        Debug.Log("ADManager:Reward Request Init");
    }

    public void Request()
    {
        Debug.Log("ADManager:Reward Request Start");
        // 加载视频广告
        _rewardVideo.LoadAd(adRequest, AdManager.Instance.reward1_adUnitId);
        // requesting is raised after LoadAd and lowered by the loaded and failed handlers, so
        // update skips a new load while this one is pending.
        requesting = true;
        Debug.Log("ADManager:Reward Request End");
    }

    public bool IsLoaded()
    {
        return _rewardVideo.IsLoaded();
    }

    public void Show(Action callback, string trigger = "unknown")
    {
        // Below ShowAdLevel the call returns silently, with nothing played and OnAdFinish left in
        // place.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < CommonSingleton<GameData>.Instance.ShowAdLevel)
        {
            return;
        }

        if (_rewardVideo.IsLoaded())
        {
            // closed is dropped here as well as in the opening handler, so update will not start a
            // load between Show and the open event.
            closed = false;
            _rewardVideo.Show();
            Debug.Log("ADManager:Reward Show");
        }
        else
        {
            Debug.Log("ADManager:Reward No Ad");
        }
    }

    protected void Reward_HandleBasedVideoLoaded(System.Object sender, System.EventArgs args)
    {
        Debug.Log("加载广告成功");
        requesting = false;
    }

    protected void Reward_HandleBasedVideoFailedToLoad(System.Object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        Debug.Log("加载广告失败");
        requesting = false;
    }

    protected void Reward_HandleBasedVideoOpened(System.Object sender, System.EventArgs args)
    {
        closed = false;
        Debug.Log("ADManager:Reward Opened");
    }

    protected void Reward_HandleBasedVideoStarted(System.Object sender, System.EventArgs args)
    {
        Debug.Log("ADManager:Reward Start");
    }

    protected void Reward_HandleBasedVideoClosed(System.Object sender, System.EventArgs args)
    {
        Debug.Log("ADManager:Reward Closed");
        closed = true;
        // Dropping the callback on close means a video closed without a reward leaves nothing
        // pending for the next Show.
        OnAdFinish = null;
    }

    protected void Reward_HandleBasedVideoLeftApplication(System.Object sender, System.EventArgs args)
    {
        Debug.Log("Reward_HandleBasedVideoLeftApplication，离开应用");
    }

    protected void Reward_HandleBasedVideoRewarded(System.Object sender, GoogleMobileAds.Api.Reward args)
    {
        Debug.Log("ADManager:Reward Gain Reward");
        // 广告奖励领取
        if (OnAdFinish != null)
        {
            OnAdFinish();
            OnAdFinish = null;
        }
    }

    public void clear()
    {
        _rewardVideo.OnAdLoaded -= this.Reward_HandleBasedVideoLoaded;
        _rewardVideo.OnAdFailedToLoad -= this.Reward_HandleBasedVideoFailedToLoad;
        _rewardVideo.OnAdOpening -= this.Reward_HandleBasedVideoOpened;
        _rewardVideo.OnAdStarted -= this.Reward_HandleBasedVideoStarted;
        _rewardVideo.OnAdRewarded -= this.Reward_HandleBasedVideoRewarded;
        _rewardVideo.OnAdClosed -= this.Reward_HandleBasedVideoClosed;
        _rewardVideo.OnAdLeavingApplication -= this.Reward_HandleBasedVideoLeftApplication;
        inited = false;
    }

    /// <summary>
    /// Retries loading every so many calls. The first check comes on the 600th call and later ones
    /// every 599 calls, because updateCount restarts at 1.
    /// </summary>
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

        updateCount++;
        if (updateCount < 600)
        {
            return;
        }

        updateCount = 1;
        // A retry needs all three conditions: no loaded video, no load in flight and no ad on
        // screen. Otherwise the counter just restarts.
        if (!_rewardVideo.IsLoaded())
        {
            if (!requesting && closed)
            {
                Request();
            }
        }
    }
}
