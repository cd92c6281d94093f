/*
 * A pop-up listing chests. Initialize finds the widgets once, loads ConfChest and hooks up the
 * close and task buttons and crystal changes. Each Show refreshes the crystal count and the
 * localized texts. SetChestInfo then adds saved entries for any config rows past the end of the
 * saved chest list. SetChestData pairs each config row with the saved entry at the same index and
 * reuses ChestItem objects from earlier Shows. The task button logs an analytics event and opens
 * the task panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;

/// <summary>
/// Chest list panel. Each Show fills one ChestItem per ConfChest row under content.
/// </summary>
public class GameChestPanel : PopBase
{
    Transform content;
    Text titleText;
    Text descriptionText;
    Text buttonText;
    Text crystalCountText;
    Button taskButton;

    List<ChestItem> chestItems = new List<ChestItem>();

    private void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            content = base.transform.Find("BaseBoard/Container");
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            descriptionText = transform.Find("BaseBoard/TipText").GetComponent<Text>();
            buttonText = transform.Find("BaseBoard/TaskButton/GreenImage/TaskText").GetComponent<Text>();
            crystalCountText = transform.Find("BaseBoard/CrystalImage/CrystalText").GetComponent<Text>();
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            taskButton = transform.Find("BaseBoard/TaskButton/GreenImage").GetComponent<Button>();
            // ConfChest must be loaded before SetChestInfo and SetChestData read ConfChest.array.
            ConfChest.Init();
            RegisterEvent();
            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(CloseButtonClick);
        taskButton.onClick.AddListener(OpenTaskPanel);
        EventManager.Subscribe(EventManagerType.CrystalChange, CrystalChange);
    }

    private void UnRegisterEvent()
    {
        CloseButton.onClick.RemoveListener(CloseButtonClick);
        taskButton.onClick.RemoveListener(OpenTaskPanel);
        EventManager.Unsubscribe(EventManagerType.CrystalChange, CrystalChange);
    }

    void CloseButtonClick()
    {
        CloseTop();
    }

    void OpenTaskPanel()
    {
        //埋点
        BlastAnalytics.Analytics(BlastAnalytics.event_60002TB);
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameTaskPanel, "publicpanel", null);
    }

    public override void Show(object arg = null)
    {
        ShowAnimation();
        // Initialize must run before RefreshPanel and SetChestData, because both use the widgets
        // it finds.
        Initialize();
        RefreshPanel();
        SetChestData();
        base.Show(arg);
    }

    void RefreshPanel()
    {
        crystalCountText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Crystal.ToString();

        titleText.text = BaseManager<LanguageManager>.Instance.GetText(140000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        descriptionText.text = BaseManager<LanguageManager>.Instance.GetText(140001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        buttonText.text = BaseManager<LanguageManager>.Instance.GetText(140005, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    void SetChestData()
    {
        SetChestInfo();
        // Read after SetChestInfo, so the list already holds one entry per config row.
        List<MTreasureChestInfo> chestList = BaseManager<MUserInfoManager>.Instance.userInfo.GetChestInfo();
        for (int i = 0; i < ConfChest.array.Count; i++)
        {
            var item = ConfChest.array[i];

            // Items made by an earlier Show are reused; only missing ones are added.
            var itemObject = i < chestItems.Count ? chestItems[i].gameObject : GameObject.Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "ChestItem"));
            // Passing false keeps local layout values; rotation and scale are reset for both
            // reused and new items.
            itemObject.transform.SetParent(content, false);
            itemObject.transform.localRotation = Quaternion.identity;
            itemObject.transform.localScale = Vector3.one;

            var chestItem = itemObject.GetComponent<ChestItem>();
            // The Contains check keeps a reused item from being added to chestItems a second time.
            if (!chestItems.Contains(chestItem))
            {
                chestItems.Add(chestItem);
            }

            // Saved chest entries are matched to config rows by index; SetChestInfo makes the saved
            // list at least as long as ConfChest.array.
            chestItem.SetItemData(item, chestList[i]);
        }
    }

    /// <summary>
    /// 设置宝箱信息
    /// </summary>
    void SetChestInfo()
    {
        List<MTreasureChestInfo> chestList = BaseManager<MUserInfoManager>.Instance.userInfo.GetChestInfo();

        // Example: with 5 config rows and 3 saved entries, GetRange(3, 2) adds entries for rows 3
        // and 4 only; a saved list at least as long is left as it is.
        if (chestList == null || chestList.Count < ConfChest.array.Count)
        {
            chestList = chestList ?? new List<MTreasureChestInfo>();
            MTreasureChestInfo chestInfo = null;
            foreach (var item in ConfChest.array.GetRange(chestList.Count, ConfChest.array.Count - chestList.Count))
            {
                chestInfo = new MTreasureChestInfo(item.id);
                // The config id itself is cast to the chest type.
                chestInfo.type = (MTreasureChestInfo.MChestType)item.id;
                if (chestInfo.type == MTreasureChestInfo.MChestType.NormalChest)
                {
                    // A NormalChest gets a start time backdated by remainTime, e.g. now 1000 and
                    // remainTime 300 give 700; every other type starts now.
                    chestInfo.StartTime = (int)MonoSingleton<SystemClock>.Instance.Now - item.remainTime;
                }
                else
                {
                    chestInfo.StartTime = (int)MonoSingleton<SystemClock>.Instance.Now;
                }
                
                chestInfo.OpenChestRemainTime = item.remainTime;
                chestInfo.GetAwardCount = item.getRewardCount;
                chestInfo.IsFreeOpenChest = false;
                chestList.Add(chestInfo);
            }

            // The list is saved only when entries were added.
            BaseManager<MUserInfoManager>.Instance.userInfo.SaveChestInfo(chestList);
        }
    }

    void CrystalChange(object arg) 
    {
        crystalCountText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Crystal.ToString();
    }

    protected override void OnDestroy()
    {
        // Removes the button listeners and the CrystalChange subscription added in RegisterEvent.
        UnRegisterEvent();
        base.OnDestroy();
    }
}
