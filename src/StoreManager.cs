/*
 * Looks up shop entries by store id in the gold shop and bundle config tables, and keeps a list of
 * product details as the purchasing store reports them. All three lookups scan linearly and return
 * the first entry whose id matches, or null when none does.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Holds one product's store-reported text and price fields, all kept as strings.
/// </summary>
public class LocalProductInfo
{
    public string id;
    public string localizedTitle;
    public string localizedDescription;
    public string isoCurrencyCode;
    public string localizedPrice;
    public string localizedPriceString;
    public LocalProductInfo(string id, string localizedTitle,string localizedDescription,string isoCurrencyCode, string localizedPrice, string localizedPriceString)
    {
        this.id = id;
        this.localizedTitle = localizedTitle;
        this.localizedDescription = localizedDescription;
        this.isoCurrencyCode = isoCurrencyCode;
        this.localizedPrice = localizedPrice;
        this.localizedPriceString = localizedPriceString;
    }
}
[System.Serializable]
public class ProductInfo
{
    public int status;
    public float price;
    public float free;
    public string amount;
    public bool noads;
    public string pid;
    public int id;
    public int icon;
    public string localizedPriceString;
    
}
public class StoreManager : CommonSingleton<StoreManager>
{
    public List<LocalProductInfo> LocalProductInfos = new List<LocalProductInfo>();
    public void mock()
    {
       
    }

    public ConfGoldShop GetGoldShopItem(string storeId)
    {
        for (var index = 0; index < ConfGoldShop.array.Count; index++)
        {
            // The ids are compared with ordinal string equality, so their case must match exactly.
            if (storeId == ConfGoldShop.array[index].storeId)
            {
                return ConfGoldShop.array[index];
            }
        }
        return null;
    }
    
    public ConfBundle GetShopBundleItem(string storeId)
    {
        for (var index = 0; index < ConfBundle.array.Count; index++)
        {
            if (storeId == ConfBundle.array[index].storeId)
            {
                return ConfBundle.array[index];
            }
        }
        return null;
    }

    /// <summary>
    /// Entries are appended as given; if an id is added twice, GetLocalProduct returns the one
    /// added earlier.
    /// </summary>
    public void AddLocalProduct(LocalProductInfo localProductInfo)
    {
        LocalProductInfos.Add(localProductInfo);
    }

    public LocalProductInfo GetLocalProduct(string storeId)
    {
        for (var index = 0; index < LocalProductInfos.Count; index++)
        {
            if (storeId == LocalProductInfos[index].id)
            {
                return LocalProductInfos[index];
            }
        }
        return null;
    }

}
