/*
 * A pop-up for buying a booster, opened with the item id. Show reads the coin price from ConfGoods
 * and initializes once: it finds the widgets, adds the button listeners, subscribes to the
 * one-second tick and logs analytics events that depend on whether a rewarded ad is loaded. It
 * then fills in the title, icon, price and description. Buying costs the price and gives 3 of the
 * item, or opens the shop when coins are short. The free button plays a rewarded ad that gives 1.
 * Each tick swaps the free button for a countdown while ads are recovering.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Game.Scripts.DataManager.Table;

/// <summary>
/// 道具购买面板
/// </summary>
public class GameBuyItemPanel : PopBase
{
    private int itemId;
    private int price;

    private Button ColseButton;
    private Text Title;
    private Image BoosterIcon;
    private Text Description;
    private Text CoinCount;
    private Button BuyButton;

    private Button FreeBoosterButton;
    private Button CountDownButton;
    private Text CountDownText;

    private void Start()
    {
    }

    public override void Initialize()
    {
        if (isInit)
        {
            return;
        }

        ColseButton = transform.Find("BaseBoard/ColseButton").GetComponent<Button>();
        Title = transform.Find("BaseBoard/ItemNameText").GetComponent<Text>();
        BoosterIcon = transform.Find("BgImage/ItemImage").GetComponent<Image>();
        Description = transform.Find("BgImage/DescriptionText").GetComponent<Text>();
        CoinCount = transform.Find("BuyButton/GreenImage/Layout/CountText").GetComponent<Text>();
        BuyButton = transform.Find("BuyButton/GreenImage").GetComponent<Button>();
        FreeBoosterButton = transform.Find("FreeBoosterButton/BlueImage").GetComponent<Button>();
        CountDownButton = transform.Find("CountDownButton").GetComponent<Button>();
        CountDownText = transform.Find("CountDownButton/Button/time").GetComponent<Text>();
        // The countdown stays hidden until the first PassOneSecond tick decides which button to
        // show.
        CountDownButton.transform.gameObject.SetActive(false);

        if (!isInit)
        {
            base.Initialize();
        }
        // These listeners and the tick subscription sit after the early return, so they are added
        // only on the first Initialize.
        BuyButton.onClick.AddListener(OnBuyButton);
        ColseButton.onClick.AddListener(close);
        FreeBoosterButton.onClick.AddListener(OnFreeButton);

        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);

        BlastAnalytics.Analytics(GetEventName("2{0}001TBAD"));
        if (AdManager.Instance.adForReward.IsLoaded())
        {
            BlastAnalytics.Analytics(GetEventName("2{0}002TBAD"));
        }
        else 
        {
            BlastAnalytics.Analytics(GetEventName("2{0}003TBAD"));
        }
    }

    public override void Show(object arg = null)
    {
        // arg must be a boxed int, and the price is read here before Initialize runs.
        itemId = (int)arg;
        price = ConfGoods.Get(itemId).price;
        Initialize();
        RefreshPanel();
        base.Show(arg);

    }

    void OnFreeButton()
    {
        BlastAnalytics.Analytics(GetEventName("2{0}004TBAD"));
        // The first callback only logs an analytics event; onADSucess is the reward path, and the
        // placement string carries the item id, e.g. "buyBooster:201".
        AdManager.Instance.ShowRewardAd(new System.Action(()=> {
            BlastAnalytics.Analytics(GetEventName("2{0}005TBAD"));
        }), onADSucess, "buyBooster:" + itemId);
    }

    public void onADSucess()
    {
        // Spends the ad, gives exactly one unit of the item and closes the top panel.
        AdManager.Instance.ConsumeAd();
        BaseManager<MUserInfoManager>.Instance.AddGoods(itemId, 1);
        MonoSingleton<UiManager>.Instance.CloseTop();
        BlastAnalytics.Analytics(GetEventName("2{0}006TBAD"));
        BlastAnalytics.Analytics(GetEventName("2{0}007TB"));
    }

    string GetEventName(string format) 
    {
        // Inserts a per-item digit into the event format; e.g. item 201 turns "2{0}001TBAD" into
        // "25001TBAD". Item 102 inserts 90, and ids outside these seven give "unknown".
        if (itemId == 200)
        {
            return string.Format(format, 4);
        }
        else if (itemId == 201)
        {
            return string.Format(format, 5);
        }
        else if (itemId == 202)
        {
            return string.Format(format, 6);
        }
        else if (itemId == 203)
        {
            return string.Format(format, 7);
        }
        else if (itemId == 100)
        {
            return string.Format(format, 8);
        }
        else if (itemId == 101)
        {
            return string.Format(format, 9);
        }
        else if (itemId == 102)
        {
            return string.Format(format, 90);
        }
        else 
        {
            return "unknown";
        }
    }

    void PassOneSecond(object arg = null)
    {
        // Runs on every PassOneSecond tick; while ads are recovering, the countdown text shows the
        // remaining time.
        if (AdManager.Instance.AdRecoverd())
        {
            CountDownButton.transform.gameObject.SetActive(false);
            FreeBoosterButton.transform.gameObject.SetActive(true);
        }
        else 
        {
            CountDownButton.transform.gameObject.SetActive(true);
            FreeBoosterButton.transform.gameObject.SetActive(false);
            CountDownText.text = CommonUtil.SecondToTimeFormat(AdManager.Instance.getRecoverTime());
        }
    }

    void RefreshPanel()
    {
        Title.text = BaseManager<LanguageManager>.Instance.GetText(itemId, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // Prefers a sprite named with a "show_" prefix and falls back to the plain icon when
        // GetSprite returns null.
        Sprite icon = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "show_"+ ConfGoods.Get(itemId).icon);
        if (icon == null) 
        {
            icon = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", ConfGoods.Get(itemId).icon);
        }
        BoosterIcon.sprite = icon;
        CoinCount.text = price.ToString();
        // The description text id is "60" followed by the item id, e.g. item 201 becomes 60201.
        int descriptionId = int.Parse("60" + itemId);
        Description.text = BaseManager<LanguageManager>.Instance.GetText(descriptionId, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    void OnBuyButton()
    {

        // Too few coins opens GameShopPanel with no argument and leaves this panel open
        // underneath.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Coin < price)
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameShopPanel, "publicpanel", null);
            return;
        }

        BaseManager<MUserInfoManager>.Instance.ConsumeCoin(price);


        // A coin purchase gives 3 units, where the ad reward gives 1.
        BaseManager<MUserInfoManager>.Instance.AddGoods(itemId, 3);

        MonoSingleton<UiManager>.Instance.CloseTop();

        ObdetecSDK.LogBuy(itemId.ToString());
    }

    void close()
    {
        CloseTop();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removes every Buy and Close listener and the tick subscription added in Initialize.
        BuyButton.onClick.RemoveAllListeners();
        ColseButton.onClick.RemoveAllListeners();
        FreeBoosterButton.onClick.RemoveListener(OnFreeButton);
        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
    }
}
