using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    [Fact]
    public void GoodsComeOnlyWithAPaidPurchase()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        MUserInfoManager user = BaseManager<MUserInfoManager>.Instance;
        Purchaser purchaser = CommonSingleton<Purchaser>.Instance;
        ConfGoldShop pack = ConfGoldShop.Get(1);
        ConfBundle bundle = ConfBundle.Get(7);
        int coins = user.userInfo.Coin;
        int rockets = user.GetGoodsCount(100);

        purchaser.Purchase(pack);
        purchaser.Purchase(bundle);
        Assert.Equal(coins, user.userInfo.Coin);
        Assert.Equal(rockets, user.GetGoodsCount(100));

        UnityPurchasing.StandInPayNextPurchase();
        purchaser.Purchase(pack);
        Assert.Equal(coins + pack.itemNum, user.userInfo.Coin);

        UnityPurchasing.StandInPayNextPurchase();
        purchaser.Purchase(bundle);
        Assert.Equal(coins + pack.itemNum + bundle.coinCount, user.userInfo.Coin);
        Assert.Equal(rockets + bundle.allGoodsCount, user.GetGoodsCount(100));
    }
}
