using System;
using UnityEngine;

/// <summary>
/// Rewarded videos through ironSource. OnAdFinish runs once per reward and is dropped on close.
/// </summary>
public class AdForRewardIronSource : IAd
{
    private bool inited;

    public Action OnAdFinish;

    public AdForRewardIronSource()
    {
        // Subscribing here means an instance receives ironSource callbacks from the moment it is
        // built.
        Init();
    }

    public void Init()
    {
        // The guard keeps handlers from being added twice, which would grant every reward twice.
        if (!inited)
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            inited = true;

            Debug.Log("ADManager:Reward Init");
        }
    }

    public void Request()
    {

    }

    public bool IsLoaded()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public void Show(Action callback = null, string trigger = "unknown")
    {
        if (IsLoaded())
        {
            if (callback != null)
            {
                // The callback runs only when an ad is about to show.
                callback();
            }
            IronSource.Agent.showRewardedVideo();
            Debug.Log("ADManager:Reward Show");
        }
        else
        {
            Debug.Log("ADManager:Reward No Ad");
        }
    }

    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("ADManager:Reward Opened");
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        Debug.Log("ADManager:Reward Gain Reward");
        if (OnAdFinish != null)
        {
            // Cleared before running, so a repeated reward event grants nothing more.
            Action finish = OnAdFinish;
            OnAdFinish = null;
            finish();
        }
    }

    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("ADManager:Reward Closed");
        // Dropped on close so it cannot fire for a later view.
        OnAdFinish = null;
    }
}
