/*
 * Registers every gold-shop and bundle store id with Unity IAP, then turns paid purchases into
 * coins or bundle goods for the player. InitializePurchaser must run first: until OnInitialized
 * stores the controller, IsInitialized is false and BuyProductID only logs. OnInitialized also
 * copies each product's localized store data into StoreManager. ProcessPurchase later asks
 * StoreManager to map a product id back to a gold-shop row or a bundle. A failed initialization or
 * purchase is only logged.
 */
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases. Every ConfGoldShop and ConfBundle storeId is a consumable; goods are granted
/// only when the store reports the purchase paid (ProcessPurchase).
/// </summary>
public class Purchaser : CommonSingleton<Purchaser>, IStoreListener
{
    /// <summary>
    /// Set only by OnInitialized; whether it is non-null is all that IsInitialized reports.
    /// </summary>
    private IStoreController storeController;

    public bool IsInitialized()
    {
        return storeController != null;
    }

    public void InitializePurchaser()
    {
        // Only a finished initialization stops a second call; a call made while the first is still
        // pending builds and initializes again.
        if (IsInitialized())
        {
            return;
        }

        ConfGoldShop.Init();
        ConfBundle.Init();
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (var index = 0; index < ConfGoldShop.array.Count; index++)
        {
            builder.AddProduct(ConfGoldShop.array[index].storeId, ProductType.Consumable);
        }
        for (var index = 0; index < ConfBundle.array.Count; index++)
        {
            builder.AddProduct(ConfBundle.array[index].storeId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void Purchase(ConfGoldShop item)
    {
        if (item == null)
        {
            return;
        }
        BuyProductID(item.storeId);
    }

    public void Purchase(ConfBundle bundle)
    {
        if (bundle == null)
        {
            return;
        }
        BuyProductID(bundle.storeId);
    }

    private void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("Purchaser: not initialized, " + productId);
            return;
        }

        Product product = storeController.products.WithID(productId);
        // An id the store does not know, or one it marks unavailable, is only logged and no
        // purchase starts.
        if (product != null && product.availableToPurchase)
        {
            storeController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("Purchaser: product not available, " + productId);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        foreach (Product product in controller.products.all)
        {
            ProductMetadata meta = product.metadata;
            // The price is kept twice, as the plain decimal's string and as the store's formatted
            // string.
            CommonSingleton<StoreManager>.Instance.AddLocalProduct(new LocalProductInfo(product.definition.id, meta.localizedTitle, meta.localizedDescription, meta.isoCurrencyCode, meta.localizedPrice.ToString(), meta.localizedPriceString));
        }
        Debug.Log("Purchaser: initialized");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchaser: initialize failed, " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        // Both lookups always run; a gold-shop match wins over a bundle, and an id matching
        // neither grants nothing yet is still completed.
        ConfGoldShop item = CommonSingleton<StoreManager>.Instance.GetGoldShopItem(productId);
        ConfBundle bundle = CommonSingleton<StoreManager>.Instance.GetShopBundleItem(productId);
        if (item != null)
        {
            BaseManager<MUserInfoManager>.Instance.AddCoin(item.itemNum);
            // Paid coin packs are shown with the no-ads label (text 80001).
            BaseManager<MUserInfoManager>.Instance.userInfo.noAd = 1;
        }
        else if (bundle != null)
        {
            BaseManager<MUserInfoManager>.Instance.AddShopBundle(bundle);
        }
        Debug.Log("Purchaser: paid, " + productId);
        // Complete tells the store the goods are granted, so it does not deliver this purchase
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchaser: purchase failed, " + product.definition.id + ", " + reason);
    }
}
