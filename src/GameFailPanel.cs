/*
 * Runs the popup shown when a level is lost, which offers to buy one of three extra-move boosters
 * for coins. Show reads the retry count from its argument, uses it to pick the booster name, its
 * goods id and its image, and loads the price from ConfGoods. buyAddMoves charges that price, adds
 * the booster prefab's IBooster to the current session, sets SessionInfo's result to Use and fires
 * UseAddFiveMove. Closing sets the result to UnUse. Initialize is guarded by isInit and called
 * from both Start and Show, so the child lookups are done by whichever runs first.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Scripts.DataManager.Table;
using System.Collections.Generic;

public class GameFailPanel : PopBase
{
    /// <summary>
    /// Set from Show's argument; it chooses the booster tier and is sent as the "count" analytics
    /// parameter on purchase.
    /// </summary>
    private int retryCount = 0;
    private string boosterName;
    /// <summary>
    /// Filled in Show from the ConfGoods entry for boosterId; buyAddMoves compares against this
    /// value and consumes it.
    /// </summary>
    private int coin = 0;//道具价格
    private Button BuyButton;
    /// <summary>
    /// Goods id of the offered booster: 300, 301 or 302, chosen in Show.
    /// </summary>
    private int boosterId = 0;
    private Button GetCoinRewardButton;
    private Image booster1Image;
    private Image booster2Image;
    private Image booster3Image;
    private Text coinNumber;
    private Text titleText;
    private Text addFiveText;
    private Text addFiveAndRocktText;
    private Text addFiveAndBoosterText;
    private Text playonText;
    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            BuyButton = transform.Find("BuyItemButton/GreenImage").GetComponent<Button>();
            GetCoinRewardButton = transform.Find("GetCoinReward").GetComponent<Button>();
            booster1Image = transform.Find("BgImage/booster1").GetComponent<Image>();
            booster2Image = transform.Find("BgImage/booster2").GetComponent<Image>();
            booster3Image = transform.Find("BgImage/booster3").GetComponent<Image>();
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            addFiveText = transform.Find("BgImage/booster1/AddText").GetComponent<Text>();
            addFiveAndRocktText = transform.Find("BgImage/booster2/AddText").GetComponent<Text>();
            addFiveAndBoosterText = transform.Find("BgImage/booster3/AddText").GetComponent<Text>();
            coinNumber = transform.Find("BuyItemButton/GreenImage/CoinNumberText").GetComponent<Text>();
            // Found under BuyButton, so BuyButton must be assigned before this line.
            playonText = BuyButton.transform.Find("PlayOnText").GetComponent<Text>();
            RegisterEvent();
            base.Initialize();
        }
    }

    //注册事件
    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(CloseButtonClick);
        BuyButton.onClick.AddListener(buyAddMoves);
        GetCoinRewardButton.onClick.AddListener(OnAdButton);
    }

    private void UnRegisterEvent()
    {
        BuyButton.onClick.RemoveListener(buyAddMoves);
        GetCoinRewardButton.onClick.RemoveListener(OnAdButton);
        CloseButton.onClick.RemoveListener(CloseButtonClick);
    }

    private void CloseButtonClick()
    {
        CloseTop();
        // The session reads UnUse as the player declining the extra moves.
        SessionInfo.current.selectMoveBoosterResult = SessionInfo.SelectMoveBooster.UnUse;
    }

    private void buyAddMoves()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_10020TB);
        // When coins fall short, the shop opens, nothing is charged and this panel stays open.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Coin < this.coin)
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameShopPanel);
            return;
        }
        BaseManager<MUserInfoManager>.Instance.ConsumeCoin(this.coin);
        //添加道具
        SessionInfo.current.mBooster.Add(Content.GetPrefab(boosterName).GetComponent<IBooster>());
        CloseTop();
        SessionInfo.current.selectMoveBoosterResult = SessionInfo.SelectMoveBooster.Use;
        var userInfo = BaseManager<MUserInfoManager>.Instance.userInfo;
        Dictionary<string, int> eventParam = new Dictionary<string, int>();
        eventParam["level"] = userInfo.Level;
        eventParam["count"] = retryCount;

        BlastAnalytics.Analytics(BlastAnalytics.event_10021TB, eventParam);
        // Fired after the coins are spent and the booster is added, so listeners see the session
        // already updated.
        EventManager.Fire(EventManagerType.UseAddFiveMove);
    }

    private void OnAdButton()
    {
    }

    public override void Show(object arg = null)
    {
        ShowAnimation();
        Initialize();
        RefreshPanel();
        // arg must be a boxed int; a null or non-int argument makes this cast throw.
        retryCount = (int)arg;
        // Tier by retry count: 0 or below gives booster 1 (id 300), exactly 1 gives booster 2 (id
        // 301), and 2 or more gives booster 3 (id 302).
        if (retryCount <= 0)
        {
            this.boosterName = "AddMoveBooster_1";
            boosterId = 300;
            booster1Image.gameObject.SetActive(true);
        }
        else if (retryCount <= 1)
        {
            this.boosterName = "AddMoveBooster_2";
            boosterId = 301;
            booster2Image.gameObject.SetActive(true);
        }
        else
        {
            this.boosterName = "AddMoveBooster_3";
            boosterId = 302;
            booster3Image.gameObject.SetActive(true);
        }
        // The same ConfGoods entry drives both the stored price and the shown number, so the label
        // matches what buyAddMoves charges.
        ConfGoods good = ConfGoods.Get(boosterId);
        coin = good.price;
        coinNumber.text = good.price.ToString();
        SoundPlay.PlaySFX("game_lose", false);
        base.Show(arg);
    }

    private void RefreshPanel()
    {
        // Each label is fetched by text id in the language stored in the cache info, and refreshed
        // on every Show.
        titleText.text = BaseManager<LanguageManager>.Instance.GetText(110000,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        addFiveText.text = BaseManager<LanguageManager>.Instance.GetText(110001,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        addFiveAndRocktText.text = BaseManager<LanguageManager>.Instance.GetText(110002,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        addFiveAndBoosterText.text = BaseManager<LanguageManager>.Instance.GetText(110003,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        playonText.text = BaseManager<LanguageManager>.Instance.GetText(50004,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    //退出
    protected override void OnDestroy()
    {
        // Removes the three listeners that RegisterEvent added.
        UnRegisterEvent();
        base.OnDestroy();
    }
}
