/*
 * Holds the local player's info and the server-controlled settings, and changes coins, level and
 * goods through methods that fire the matching EventManager event. UpdateData overwrites local
 * coins, lives, noAd, goods and level from a server game archive. Its final SetLevel fires
 * LevelChange, which ServerDataManager answers with a push.
 */
using Assets.Game.Scripts.DataManager.Table;
using LoveGame;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

public class MUserInfoManager : BaseManager<MUserInfoManager>
{
    public const string LoginTime = "logintime";

    //玩家信息
    public MUserInfo userInfo;

    //存放服务器云控制参数的类
    public MCloudControler cloudControler;

    public MUserInfoManager()
    {
    }

    public override void Init()
    {
        // The objects are created only while IsInit is false, so a repeated Init keeps the
        // existing data.
        if (!IsInit)
        {
            cloudControler = new MCloudControler();
            userInfo = new MUserInfo();
        }

        // A level-1 player with no saved goods count gets 3 of each of the seven starter goods.
        if (userInfo.Level == 1 && !PlayerPrefs.HasKey(MUserInfo.goodsCountKey))
        {
            int[] goodIds = {100, 101, 102, 200, 201, 202, 203};
            for (var index = 0; index < goodIds.Length; index++)
            {
                userInfo.SetGoodsCount(goodIds[index], 3);
            }
        }
    }

    public void AddCoin(int coin)
    {
        userInfo.Coin += coin;
        EventManager.Fire(EventManagerType.CoinChange);
    }

    public void ConsumeCoin(int coin)
    {
        userInfo.Coin -= coin;
        EventManager.Fire(EventManagerType.CoinChange);
    }

    public void SetCoin(int coin)
    {
        userInfo.Coin = coin;
        EventManager.Fire(EventManagerType.CoinChange);
    }
    public void AddLevel(int level)
    {
        userInfo.Level += level;
        string uid = string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.uid) ? GameTools.deviceUniqueIdentifier : BaseManager<LoginManager>.Instance.uid;
        EventManager.Fire(EventManagerType.LevelChange);
    }
    public void SetLevel(int level)
    {
        userInfo.Level = level;
        string uid = string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.uid) ? GameTools.deviceUniqueIdentifier : BaseManager<LoginManager>.Instance.uid;
        EventManager.Fire(EventManagerType.LevelChange);
    }

    public void AddShopBundle(ConfBundle shopBundle)
    {
        // Each of the seven goods gets the bundle's allGoodsCount, then the bundle's coins are
        // added; every step fires its own event.
        int boosterCount = shopBundle.allGoodsCount;
        int[] goodIds = new int[]{100, 101, 102, 200, 201, 202, 203};
        for (var index = 0; index < 7; index++)
        {
            AddGoods(goodIds[index], boosterCount);
        }
        AddCoin(shopBundle.coinCount);
    }
    
    public void AddGoods(int goodsId, int count)
    {
        userInfo.AddGoodsCount(goodsId, count);
        EventManager.Fire(EventManagerType.BoosterChange, goodsId);
    }

    public void ConsumeGoods(int goodsId, int count)
    {
        // Consumption adds the negated count, so consuming 2 from 3 leaves 1.
        userInfo.AddGoodsCount(goodsId, -count);
        EventManager.Fire(EventManagerType.BoosterChange, goodsId);
    }

    public int GetGoodsCount(int goodsId)
    {
        return userInfo.GetGoodsCount(goodsId);
    }

    public void UpdateData(JSONNode gameArchive)
    {
        if (gameArchive == null)
        {
            return;
        }
        var userData = gameArchive["user"];
        var props = gameArchive["props"];
        BaseManager<MUserInfoManager>.Instance.userInfo.noAd = userData["noAd"];
        BaseManager<MUserInfoManager>.Instance.SetCoin(userData["coin"]);
        BaseManager<MLifeManager>.Instance.life.LifeCount = userData["life"];
        BaseManager<MLifeManager>.Instance.life.CountDownTime = userData["lifeUpdateTime"];
        // Goods are set directly on userInfo, so no BoosterChange event fires for them.
        for (int i = 0; i < props.Count; i++)
        {
            BaseManager<MUserInfoManager>.Instance.userInfo.SetGoodsCount(props[i]["itemId"], props[i]["num"]);
        }
        // SetLevel runs after everything else is loaded, so a LevelChange listener sees the full
        // archive.
        BaseManager<MUserInfoManager>.Instance.SetLevel(userData["level"]);

    }
}
