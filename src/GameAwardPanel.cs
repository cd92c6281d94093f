/*
 * Shows a single award in a pop-up and grants it when the player taps collect. Show takes a
 * dictionary of item id to count and keeps only its first entry. It then initializes once and sets
 * the icon, the "x" count label and a fade-and-scale entrance. On collect, the item id picks where
 * the award goes: coin, life and crystal go to their stores, booster ids add goods, and box ids
 * 401 and 402 fill the first unused saved box slot. Granting happens before the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using DG.Tweening;
using Assets.Game.Scripts.DataManager.Table;

/// <summary>
/// 点击获取物品
/// </summary>
public class GameAwardPanel : PopBase
{
    Image itemImage;
    Image lightImage;
    Text itemCountText;
    Text collectText;
    Button collectButton;
    CanvasGroup canvasGroup;

    Dictionary<int, int> awardDic;
    int itemID;
    int itemCount;

    /// <summary>
    /// Maps award item ids to sprite names; RefreshInterface indexes this map directly, so an id
    /// that is missing here throws KeyNotFoundException.
    /// </summary>
    Dictionary<int, string> awardIcon = new Dictionary<int, string>()
    {
            {1, "TreasureCoin"},//金币
            {2,"TreasureLife"},//体力
            {3,"TreasureCrystal"},//水晶
            {100,"TreasureRocket"},//火箭
            {101,"TreasureBomb"},//炸弹
            {102,"TreasureMagent"},//魔力磁铁
            {200,"TreasureHammer"},//锤子
            {201,"TreasureGlove"},//战术手套
            {202,"TreasureBigRocket"},//超级火箭
            {203,"TreasureClover"},
            {401,"TreasureCuprumBox"},//铜箱子
            {402,"TreasureGoldBox"},//金箱子
    };

    private void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        // Start and Show both call this, and the guard keeps the collect listener from being added
        // twice.
        if (isInit)
        {
            return;
        }

        itemImage = transform.Find("BlackMask/ItemImage").GetComponent<Image>();
        lightImage= transform.Find("BlackMask/LightEffect").GetComponent<Image>();
        itemCountText = transform.Find("BlackMask/ItemCount").GetComponent<Text>();
        collectText= transform.Find("BlackMask/CollectButton/CollectText").GetComponent<Text>();
        collectButton = transform.Find("BlackMask/CollectButton").GetComponent<Button>();
        canvasGroup = collectButton.transform.GetComponent<CanvasGroup>();

        RegisterEvent();

        base.Initialize();
    }

    private void RegisterEvent()
    {
        collectButton.onClick.AddListener(CollectButtonClick);
    }

    private void UnRegisterEnent()
    {
        collectButton.onClick.RemoveListener(CollectButtonClick);
    }

    public override void Show(object arg = null)
    {
        // A Dictionary lists Keys and Values in the same order, so both index-0 reads come from
        // one entry; e.g. {100: 3} shows the rocket with "x3". A null arg keeps the previous id
        // and count.
        if (arg != null)
        {
            awardDic = (Dictionary<int, int>)arg;
            itemID = awardDic.Keys.ToList()[0];
            itemCount = awardDic.Values.ToList()[0];
        }
        Initialize();
        RefreshInterface();
        SoundPlay.PlaySFX("digitem");
    }

    void ShowAnim()
    {
        // The light starts fully transparent and tweens to white over 0.25 s, while the collect
        // button fades in over the same time.
        Color clo = new Color(255, 255, 255, 0);
        lightImage.color = clo;
        DOTween.To(() => { return lightImage.color; }, pNewValue => { lightImage.color = pNewValue; }, Color.white, 0.25f);

        canvasGroup.alpha = 0;
        DOTween.To(() => { return canvasGroup.alpha; }, alpha => { canvasGroup.alpha = alpha; }, 1, 0.25f);

        itemImage.transform.localScale = Vector3.zero;
        // The item scales from 0 to 0.24 in 0.25 s, overshoots to 1.08 in 0.1 s, then settles at 1
        // in 0.1 s, 0.45 s in all.
        var sequence = DOTween.Sequence();
        sequence.SetAutoKill(true);
        sequence.Append(itemImage.transform.DOScale(new Vector3(0.24f, 0.24f, 0.24f), 0.25f));
        sequence.Append(itemImage.transform.DOScale(new Vector3(1.08f, 1.08f, 1.08f), 0.1f));
        sequence.Append(itemImage.transform.DOScale(Vector3.one, 0.1f));
    }

    void RefreshInterface()
    {
        itemImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", awardIcon[itemID]);
        itemCountText.text = "x" + itemCount;
        ShowAnim();
    }

    void CollectButtonClick()
    {
        GiveAward();
        CloseTop();
    }

    /// <summary>
    /// 发放奖励
    /// </summary>
    void GiveAward()
    {

        // These cases cover the same ids as the awardIcon keys; any other id grants nothing.
        switch (itemID)
        {
            case 1:
                BaseManager<MUserInfoManager>.Instance.AddCoin(itemCount);
                break;
            case 2:
                //体力处理逻辑
                BaseManager<MLifeManager>.Instance.AddLife(itemCount, true);
                break;
            case 3:
                //水晶处理逻辑
                BaseManager<MUserInfoManager>.Instance.userInfo.Crystal += itemCount;
                break;
            case 200:
            case 201:
            case 202:
            case 203:
            case 100:
            case 101:
            case 102:
                BaseManager<MUserInfoManager>.Instance.userInfo.AddGoodsCount(itemID, itemCount);
                break;
            case 401:
            case 402:
                SetBoxAward(itemID);
                break;
        }

    }

    /// <summary>
    /// 领取箱子
    /// </summary>
    /// <param name="boxId"></param>
    void SetBoxAward(int boxId)
    {
        // The box award goes into the first saved slot whose valid flag is 0; if there is no such
        // slot, the award is logged and dropped.
        MBox box = GetBoxData();
        if (box == null)
        {
            Debug.LogError("mbox data is null !!!");
            return;
        }

        if (boxId == 401)
        {
            box.type = MBox.MBoxType.CuprumBox;
            // The start time is SystemClock.Now cast to int, and the opening duration comes from
            // the last ConfGame row.
            box.startTime = (int)MonoSingleton<SystemClock>.Instance.Now;
            box.timeConsuming = ConfGame.Last().cuprumBoxOpenTime;
            box.valid = 1;
        }
        else if (boxId == 402)
        {
            box.type = MBox.MBoxType.GoldBox;
            box.startTime = (int)MonoSingleton<SystemClock>.Instance.Now;
            box.timeConsuming = ConfGame.Last().goldBoxOpenTime;
            box.valid = 1;
        }

        SaveMBoxData(box);
    }

    //存储宝箱数据
    void SaveMBoxData(MBox mbox)
    {
        // Replaces the entry with the same id and saves the whole list; the box came from this
        // list, so a match is expected.
        List<MBox> boxlist = BaseManager<MUserInfoManager>.Instance.userInfo.GetBoxInfo();
        int count = boxlist.Count;
        for (int i = 0; i < count; i++)
        {
            if (boxlist[i].id == mbox.id)
            {
                boxlist[i] = mbox;
                BaseManager<MUserInfoManager>.Instance.userInfo.SaveBoxInfo(boxlist);
                break;
            }
        }

    }


    MBox GetBoxData()
    {
        List<MBox> boxlist = BaseManager<MUserInfoManager>.Instance.userInfo.GetBoxInfo();
        if (boxlist == null || boxlist.Count <= 0)
        {
            return null;
        }
        // FirstOrDefault already returns null when no slot is free, so the check below returns the
        // same result.
        MBox box = boxlist.FirstOrDefault((MBox x) => { return x.valid == 0; });
        if (box == null)
        {
            return null;
        }
        return box;
    }



    protected override void OnDestroy()
    {
        awardDic = null;
        // Removes the collect listener added once in Initialize.
        UnRegisterEnent();
        base.OnDestroy();
    }
}
