/*
 * Shop entry UI that shows one bundle's coin count, sale badge, package art and dollar price, and
 * passes that bundle to the purchaser when its buy button is clicked. Child components are found
 * by path once, guarded by a flag, in Start or the first SetItemData call, whichever runs first.
 * The click handler is attached at that moment and detached on destroy. SetItemData should run
 * before any click, since the handler sends the stored bundle.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Scripts.DataManager.Table;


public class ShopPackageItem : MonoBehaviour
{
    public Sprite package1;
    public Sprite package2;

    public Sprite icon1;
    public Sprite icon2;
    public Sprite icon3;

    private Text coinText;
    private Image saleIcon;
    private Image paclageIcon;

    private Text priceText;
    private Button buyButton;

    private bool isInit;
    private ConfBundle packageConf;

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (!isInit)
        {
            coinText = transform.Find("CoinNumberText").GetComponent<Text>();
            saleIcon = transform.Find("SaleIcon").GetComponent<Image>();
            paclageIcon = transform.Find("PackageIcon").GetComponent<Image>();
            priceText = transform.Find("ButtonBuy/TextPrice").GetComponent<Text>();
            buyButton = transform.Find("ButtonBuy").GetComponent<Button>();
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
        isInit = false;
    }


    public void SetItemData(ConfBundle confBundle)
    {
        // Data may be set before Start runs, right after instantiation, so lookup happens here
        // too; the flag stops the handler being added twice.
        Initialize();

        packageConf = confBundle;

        coinText.text = confBundle.coinCount.ToString();

        // Ids other than 7, 8 or 9 leave both sprites as they were.
        if (packageConf.id == 7)
        {
            saleIcon.sprite = icon1;

            paclageIcon.sprite = package1;
        }
        else if (packageConf.id == 8)
        {
            saleIcon.sprite = icon2;

            paclageIcon.sprite = package1;
        }
        else if (packageConf.id == 9)
        {
            saleIcon.sprite = icon3;

            paclageIcon.sprite = package2;
        }

        priceText.text = "$" + confBundle.price;
    }

    private void BuyItemClick()
    {
        Purchaser.Instance.Purchase(packageConf);
    }


    #region desoty 
    void OnDestroy()
    {
       UnRegisterEvent();
    }
    #endregion

}
