/*
 * Drives one row of a coin shop. On first use it looks up its child widgets by path and hooks the
 * buy button through ClickListener. A paid row is filled from a ConfGoldShop entry (icon, coin
 * count, dollar price), and clicking it hands that entry to the Purchaser. A free row shows
 * localized text, and clicking it plays a reward ad whose success callback pops the reward panel.
 * The free flag must be set before Initialize first runs, because it decides whether the no-ads
 * label is looked up.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Scripts.DataManager.Table;

public class ShopItem : MonoBehaviour
{
    private Image coinImage;
    private Text coinText;
    private Text priceText;       //价格 
    private Text noAdsText;
    private Button buyButton;
    private bool isInit;
    private ConfGoldShop shopItemData; //商店项信息
    private bool _free;//是否免费

    private void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Guarded by isInit, so Start and either SetItemData overload can call it, whichever runs
    /// first, without adding the click handler twice.
    /// </summary>
    private void Initialize()
    {
        if (!isInit)
        {
            coinImage = transform.Find("CoinImage").GetComponent<Image>();
            coinText = transform.Find("CoinNumberText").GetComponent<Text>();
            priceText = transform.Find("BuyButton/GreenImage/MoneyText").GetComponent<Text>();
            if (!_free)
            {
                noAdsText = transform.Find("BuyButton/GreenImage/NoAdsText").GetComponent<Text>();
            }
            buyButton = transform.Find("BuyButton/GreenImage").GetComponent<Button>();
            RegisterEvent();
            isInit = true;
        }
    }

    private void RegisterEvent()
    {
        ClickListener.Get(buyButton.transform.gameObject).onClick += BuyItemClick;
    }
    private void UnRegisterEvent()
    {
        ClickListener.Get(buyButton.transform.gameObject).onClick -= BuyItemClick;
        // Clearing the flag lets a later Initialize look up the widgets and register the handler
        // again.
        isInit = false;
    }

    public void SetItemData(ConfGoldShop confGoldShop)
    {
        Initialize();
        shopItemData = confGoldShop;
        noAdsText.text = BaseManager<LanguageManager>.Instance.GetText(80001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        coinImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("shopcoinicon", confGoldShop.icon);
        coinText.text = confGoldShop.itemNum.ToString();
        // The price is a dollar sign followed by the config value, e.g. price 0.99 shows "$0.99".
        priceText.text = "$" + confGoldShop.price;
    }

    /// <summary>
    /// Sets _free before Initialize so a first-time lookup skips the no-ads label; only the price
    /// label is rewritten here.
    /// </summary>
    public void SetItemData(bool free = false)
    {
        _free = free;
        Initialize();
        priceText.text = BaseManager<LanguageManager>.Instance.GetText(50005, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    private void BuyItemClick()
    {
        if (_free)
        {
            // onFreeCoinSucess is passed as the ad's success callback, so the reward panel opens
            // only when the ad manager invokes it.
            AdManager.Instance.ShowRewardAd(null, onFreeCoinSucess, "FreeCoinInShop");

        }
        else
        {
            // Without an entry from the config overload, a paid click does nothing.
            if (shopItemData != null)
            {
                CommonSingleton<Purchaser>.Instance.Purchase(shopItemData);
            }
        }
    }

    private void onFreeCoinSucess()
    {
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameRewardPanel, "publicpanel", 200);
    }

    private void OnDestroy()
    {
        UnRegisterEvent();
    }


}
