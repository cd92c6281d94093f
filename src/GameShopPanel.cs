/*
 * Rebuilds the shop popup's scrolling list each time it is shown. Show sends an analytics event
 * with the player's level, runs the guarded Initialize, and then SetShopData destroys the previous
 * entries and instantiates fresh ones. The entries always come in the same order: one free item,
 * then one package per ConfBundle row, then one gold item per ConfGoldShop row. Each entry is
 * configured by its own component's SetItemData. The close button is the only registered listener,
 * and OnDestroy removes it.
 */
using Assets.Game.Scripts.DataManager.Table;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 商店界面
/// </summary>
public class GameShopPanel : PopBase
{
    /// <summary>
    /// The parent of all shop entries; SetShopData empties and refills it on every Show.
    /// </summary>
    private Transform content;

    #region UI描述性文字

    private Text titleText;

    #endregion

    private void Start()
    {
        Initialize();
    }

    #region 初始化与资源释放

    public override void Initialize()
    {
        if (!isInit)
        {
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            content = transform.Find("ScrollRect/Viewport/Content");
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            RegisterEvent();
            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(CloseButtonClick);
    }

    private void UnRegisterEvent()
    {
        CloseButton.onClick.RemoveListener(CloseButtonClick);
    }
    #endregion

    #region 按钮响应事件

    private void CloseButtonClick()
    {
        CloseTop();
        
    }
    #endregion


    public override void Show(object arg = null)
    {

        // This event sits outside the Initialize guard, so it fires on every Show, not only the
        // first.
        Dictionary<string, int> eventParams = new Dictionary<string, int>();
        eventParams["level"] = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.event_12024TB, eventParams);
        ShowAnimation();
        Initialize();
        SetShopData();
        base.Show(arg);

    }

    private void SetShopData()
    {
        titleText.text = BaseManager<LanguageManager>.Instance.GetText(80000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        //clear
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            if (content.GetChild(i) != null)
            {
                // Destroy takes effect at the end of the frame, so the old entries still count as
                // children while the new ones are appended after them. Walking from the last index
                // down keeps every index valid.
                GameObject.Destroy(content.GetChild(i).gameObject);
            }
        }

        if (content != null)
        {
            GameObject go = null;
            //free
            go = GameObject.Instantiate(PrefabsManager.Instance.GetPrefab("publicpanel", "ShopFreeItem"));
            // Passing false keeps the prefab's local layout values instead of its world position,
            // so the content's layout places the entry.
            go.transform.SetParent(content, false);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            // The free entry uses the boolean overload of ShopItem.SetItemData; the gold entries
            // below pass their table row instead.
            go.GetComponent<ShopItem>().SetItemData(true);

            //package
            go = null;
            // Each table's Init runs before its array is read, on every Show. For example, 2
            // bundle rows and 4 gold rows give 7 entries once the free one is counted.
            ConfBundle.Init();
            for (int i = 0; i < ConfBundle.array.Count; i++)
            {
                go = GameObject.Instantiate(PrefabsManager.Instance.GetPrefab("publicpanel", "ShopPackageItem"));
                go.transform.SetParent(content, false);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.GetComponent<ShopPackageItem>().SetItemData(ConfBundle.array[i]);
            }

            go = null;
            ConfGoldShop.Init();
            for (int i = 0; i < ConfGoldShop.array.Count; i++)
            {
                go = GameObject.Instantiate(PrefabsManager.Instance.GetPrefab("publicpanel", "ShopItem"));
                go.transform.SetParent(content, false);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.GetComponent<ShopItem>().SetItemData(ConfGoldShop.array[i]);
            }
        }

    }


    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }




    

}
