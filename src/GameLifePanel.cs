/*
 * Runs the lives popup: it shows the life count and time to the next life, and offers a full
 * refill for coins or one free life through a rewarded ad. The refill price comes from ConfGoods
 * id 2, both for the label and for the charge. PassOneSecond, subscribed to EventManager's
 * PassOneSecond event, refreshes the life count, the recovery timer and the ad cooldown on each
 * tick. Show calls it once so the values appear at once. Initialize runs its lookups and analytics
 * only while isInit is false.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.UI;

public class GameLifePanel : PopBase
{
    private Text titleText;
    private Text nextLifeText;
    private Text refillText;
    private Text freeLifeText;
    private Text CoinText;
    private Text lifeCountText;
    private Text timeText;
    private Button FillLifeButton;
    private Button FreeLifeButton;
    private Button CountDownButton;
    private Text CountDownText;

    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            lifeCountText = transform.Find("BgImage/HeartImage/HeartText").GetComponent<Text>();
            nextLifeText = transform.Find("BgImage/NextLifeText").GetComponent<Text>();
            timeText = transform.Find("BgImage/TimeText").GetComponent<Text>();
            refillText = transform.Find("FillLifeButton/GreenImage/FillLifeText").GetComponent<Text>();
            freeLifeText = transform.Find("FreeLifeButton/BlueImage/FreeLifeText").GetComponent<Text>();
            CoinText = transform.Find("FillLifeButton/GreenImage/CoinText").GetComponent<Text>();
            // The price label is set only during initialization, from the same goods entry that
            // refillLife charges.
            CoinText.text = ConfGoods.Get(2).price.ToString();
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            FillLifeButton = transform.Find("FillLifeButton/GreenImage").GetComponent<Button>();
            FreeLifeButton = transform.Find("FreeLifeButton/BlueImage").GetComponent<Button>();
            CountDownButton = transform.Find("CountDownButton").GetComponent<Button>();
            CountDownText = transform.Find("CountDownButton/Button/time").GetComponent<Text>();
            RegisterEvent();
            base.Initialize();
            // These ad-availability events are logged only during initialization, not on every
            // Show, and record whether a reward ad was loaded at that moment.
            BlastAnalytics.Analytics(BlastAnalytics.event_23001TBAD);
            if (AdManager.Instance.adForReward.IsLoaded())
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_23002TBAD);
            }
            else
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_23003TBAD);
            }
        }
    }

    //注册事件
    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(ButtonCloseClick);
        FillLifeButton.onClick.AddListener(refillLife);
        FreeLifeButton.onClick.AddListener(OnClickFreeLifeButton);
        // The tick subscription stays until OnDestroy, which unsubscribes it.
        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);
    }

    private void UnRegisterEvent()
    {
        CloseButton.onClick.RemoveListener(ButtonCloseClick);
        FillLifeButton.onClick.RemoveListener(refillLife);
        FreeLifeButton.onClick.RemoveListener(OnClickFreeLifeButton);
        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
    }

    private void ButtonCloseClick()
    {
        CloseTop();
    }

    private void refillLife()
    {
        // A full life bar shows message 100002 and returns before any coins are checked or spent.
        if (BaseManager<MLifeManager>.Instance.LifeFull())
        {
            MonoSingleton<UiManager>.Instance.ShowMessage(
                BaseManager<LanguageManager>.Instance.GetText(100002,
                    BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language));
            return;
        }

        // Coins equal to the price are enough; for example, with a price of 900 and 900 coins the
        // refill goes through and leaves 0.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Coin >= ConfGoods.Get(2).price)
        {
            // The charge is made by adding the negative price.
            BaseManager<MUserInfoManager>.Instance.AddCoin(-ConfGoods.Get(2).price);
            // Adds LifeMaxCount lives, then closes the top popup through UiManager.
            BaseManager<MLifeManager>.Instance.AddLife(MLife.LifeMaxCount, false);
            MonoSingleton<UiManager>.Instance.CloseTop();
            var userInfo = BaseManager<MUserInfoManager>.Instance.userInfo;
            Dictionary<string, int> eventParam = new Dictionary<string, int>();
            eventParam["level"] = userInfo.Level;
            BlastAnalytics.Analytics(BlastAnalytics.event_10023TB, eventParam);
        }
        else
        {
            // With too few coins, the shop opens and this panel stays open.
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameShopPanel);
        }
    }

    //生命值免费按钮
    private void OnClickFreeLifeButton()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_23004TBAD);
        // The first callback only logs an event; onFreeLifeSucess, passed second, is what grants
        // the life.
        AdManager.Instance.ShowRewardAd(() =>
        {
            BlastAnalytics.Analytics(BlastAnalytics.event_23005TBAD);
        }, onFreeLifeSucess, "FreeLife");
    }

    private void onFreeLifeSucess()
    {
        // The ad is consumed before the single life is added.
        AdManager.Instance.ConsumeAd();
        BaseManager<MLifeManager>.Instance.AddLife(1, false);
        var userInfo = BaseManager<MUserInfoManager>.Instance.userInfo;
        Dictionary<string, int> eventParam = new Dictionary<string, int>();
        eventParam["level"] = userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.event_23006TBAD, eventParam);
        BlastAnalytics.Analytics(BlastAnalytics.event_23007TB, eventParam);
    }

    private void PassOneSecond(object arg = null)
    {
        // While the ad is not recovered, the countdown button shows the remaining time from
        // getRecoverTime; once it is recovered, the button is hidden.
        if (AdManager.Instance.AdRecoverd())
        {
            CountDownButton.transform.gameObject.SetActive(false);
        }
        else
        {
            CountDownButton.transform.gameObject.SetActive(true);
            CountDownText.text = CommonUtil.SecondToTimeFormat(AdManager.Instance.getRecoverTime());
        }
        lifeCountText.text = BaseManager<MLifeManager>.Instance.GetLifeCount().ToString();
        // At or above the maximum there is nothing to recover, so "---" replaces the timer.
        if (BaseManager<MLifeManager>.Instance.GetLifeCount() >= MLife.LifeMaxCount)
        {
            timeText.text = "---";
        }
        else
        {
            timeText.text = CommonUtil.SecondToTimeFormat(BaseManager<MLifeManager>.Instance.RemainRecoverSecond);
        }
    }

    public override void Show(object arg = null)
    {
        // This analytics event is logged on every Show, before Initialize.
        Dictionary<string, int> eventParam = new Dictionary<string, int>();
        eventParam["level"] = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.event_10022TB, eventParam);
        Initialize();
        RefreshPanel();
        // Called directly so the counts and timers are filled in without waiting for the first
        // tick.
        PassOneSecond(null);
        base.Show(arg);
    }

    private void RefreshPanel()
    {
        titleText.text = BaseManager<LanguageManager>.Instance.GetText(100003,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        nextLifeText.text = BaseManager<LanguageManager>.Instance.GetText(100001,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        refillText.text = BaseManager<LanguageManager>.Instance.GetText(100000,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        freeLifeText.text = BaseManager<LanguageManager>.Instance.GetText(100004,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    protected override void OnDestroy()
    {
        // Drops the button listeners and the tick subscription added in RegisterEvent.
        UnRegisterEvent();
        base.OnDestroy();
    }
}
