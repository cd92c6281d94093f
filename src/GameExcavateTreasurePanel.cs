/*
 * Runs the treasure-digging pop-up. It cycles the stored current map through two phases. In the
 * show phase one of three map views is visible with a countdown; in the recover phase the maps are
 * hidden and a refill countdown appears. It also binds four box slots to the stored box list. Show
 * and OnResume both go through SetMapShow, which reads and saves the map record in user info and
 * picks the phase by comparing timestamps against SystemClock. After initialization a per-second
 * event drives whichever countdown is visible, and a countdown that reaches zero calls SetMapShow
 * again to switch phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;

public class GameExcavateTreasurePanel : PopBase
{
    #region 业务逻辑
    // Shovel count
    private Text shovelCount;
    // Tip text
    private Text tipText;
    // Remain time
    private Text remainTimeText;
    // Draw map text
    private Text drawMapRemainTime;
    // Speed up button
    private Button speedUpButton;
    // Draw map transform
    private Transform drawMapTransform;
    // Mask
    private Transform mask;
    // Treasure point list
    private List<TreasureMapView> treasureMaps = new List<TreasureMapView>();
    // Treasure box item
    private List<TreasureBoxItem> treasureBoxs = new List<TreasureBoxItem>();

    private void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Init.
    /// </summary>
    public override void Initialize()
    {
        // Returning early after the first run makes sure the view components and event
        // subscriptions are added only once; Show calls this too because it can run before Start.
        if (isInit) { return; }
        shovelCount = transform.Find("ExcavateBg/TopContainer/Shovel/ShovelCountText").GetComponent<Text>();
        tipText = transform.Find("ExcavateBg/TreasureMapContainer/TreasureTIpText").GetComponent<Text>();
        remainTimeText = transform.Find("ExcavateBg/BottomContainer/RemainTime").GetComponent<Text>();
        drawMapRemainTime = transform.Find("ExcavateBg/TreasureMapContainer/DrawTreasureMap/TimeText").GetComponent<Text>();
        drawMapTransform = transform.Find("ExcavateBg/TreasureMapContainer/DrawTreasureMap");
        CloseButton = transform.Find("ExcavateBg/TopContainer/CloseButton").GetComponent<Button>();
        speedUpButton = transform.Find("ExcavateBg/TreasureMapContainer/DrawTreasureMap/SpeedUpButton").GetComponent<Button>();

        mask = transform.Find("Mask");
        mask.gameObject.SetActive(false);

        // add treasure point data
        for (int i = 0; i < 3; i++)
        {
            // Adds a TreasureMapView to the children TreasureMap1 to TreasureMap3; the resulting
            // count, 3, is the modulus SetMapShow uses to rotate between maps.
            TreasureMapView treasureMap = transform.Find("ExcavateBg/TreasureMapContainer/TreasureMap" + (i + 1)).gameObject
                .AddComponent<TreasureMapView>();
            treasureMaps.Add(treasureMap);
        }
        // add treasure box data
        for (int i = 0; i < 4; i++)
        {
            // Adds a TreasureBoxItem to TreasureBox1 to TreasureBox4; SetTreasureBox later indexes
            // the stored box list by these positions.
            TreasureBoxItem treasureBoxItem = transform.Find("ExcavateBg/BottomContainer/TreasureBoxLayout/TreasureBox" + (i + 1)).gameObject
                .AddComponent<TreasureBoxItem>();
            treasureBoxs.Add(treasureBoxItem);
        }
        RegisterEvent();
        base.Initialize();
    }

    public override void Show(object arg = null)
    {
        Initialize();
        RefreshInterface();
        // Set map show
        SetMapShow();
        // Set box
        SetTreasureBox();
        
        ShowGuide();
    }

    private void ShowGuide()
    {
        // The guide shows only while the cached flag is 0; the flag is saved as 1 before the guide
        // starts, so it appears once per stored cache.
        if (CacheUtil.GetInt("ExcavateTreasurePanel",0) > 0)
        {
            return;
        }
        CacheUtil.SaveInt("ExcavateTreasurePanel", 1);
        MonoSingleton<GuideManager>.Instance.ShowExcavateTreasureGuide("GuideInGameExcavate");
    }

    /// <summary>
    /// Re-evaluates the map phase when the panel is resumed, since time may have passed; the shovel
    /// count and the boxes are not refreshed here.
    /// </summary>
    public override void OnResume()
    {
        SetMapShow();
    }

    private void RefreshInterface()
    {
        shovelCount.text = BaseManager<MUserInfoManager>.Instance.userInfo.Shovel.ToString();
        tipText.text = BaseManager<LanguageManager>.Instance.GetText(130001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    /// <summary>
    /// 是否显示Map
    /// </summary>
    private void SetMapShow()
    {
        // A missing record is replaced by a fresh MMap, which gets stored only on the branches
        // that call SaveCurMap.
        var mapData = BaseManager<MUserInfoManager>.Instance.userInfo.GetCurMap();
        if (mapData == null)
        {
            mapData = new MMap();
        }
        // Both timestamps at zero or below means no phase is running, so a new show phase starts
        // now: its lifetimes come from the last config row and the dug points are cleared.
        if (mapData.startShowMapTime <= 0 && mapData.startDrawMapTime <= 0)
        {
            mapData.startShowMapTime = (int) MonoSingleton<SystemClock>.Instance.Now;
            mapData.validity = ConfGame.Last().default_boxValidity;
            mapData.drawMapValidity = ConfGame.Last().mapRecoverTime;
            mapData.diggedPoint.Clear();
            BaseManager<MUserInfoManager>.Instance.userInfo.SaveCurMap(mapData);
            // set map index
            BaseManager<MUserInfoManager>.Instance.userInfo.CurrentMapShowIndex = BaseManager<MUserInfoManager>.Instance.userInfo.MapAmount;
            // The new map's view index is the rotating counter MapAmount, which is then advanced
            // modulo the three views; for example, MapAmount 2 shows TreasureMap3 and wraps the
            // counter to 0.
            WhichMapShow(BaseManager<MUserInfoManager>.Instance.userInfo.CurrentMapShowIndex);
            // 地图次数+1
            BaseManager<MUserInfoManager>.Instance.userInfo.MapAmount++;
            // 最大显示个数3个地图+1
            BaseManager<MUserInfoManager>.Instance.userInfo.MapAmount %= treasureMaps.Count;

        }
        else
        {
            // During the recover phase startShowMapTime is 0, so passTime equals the whole clock
            // value, fails the validity test and sends control to the recover branch.
            var passTime = (int)(MonoSingleton<SystemClock>.Instance.Now - mapData.startShowMapTime);
            // show treasure map
            if (passTime < mapData.validity && mapData.diggedPoint.Count < 10)
            {
                // The show phase lasts while it is within its lifetime and fewer than 10 points
                // are dug, matching the ten points each map view creates; for example, started at
                // 1000 with validity 3600, at 2000 passTime is 1000 and the map stays.
                WhichMapShow(BaseManager<MUserInfoManager>.Instance.userInfo.CurrentMapShowIndex);
            }
            else
            {
                // show draw map
                if (mapData.startDrawMapTime <= 0)
                {
                    // The draw start is stamped only once, on entering the recover phase, so later
                    // calls keep measuring from the original start.
                    mapData.startShowMapTime = 0;
                    mapData.startDrawMapTime = (int) MonoSingleton<SystemClock>.Instance.Now;
                    mapData.drawMapValidity = ConfGame.Last().mapRecoverTime;
                    BaseManager<MUserInfoManager>.Instance.userInfo.SaveCurMap(mapData);
                }
                var drawMapPassTime = (int) (MonoSingleton<SystemClock>.Instance.Now - mapData.startDrawMapTime);
                // While still inside the recover window, all maps and the tip are hidden, the
                // draw-map container is shown and its countdown text is updated.
                if (drawMapPassTime < mapData.drawMapValidity)
                {
                    HideAllMap();
                    SetDrawMapView();
                    RefreshDrawMapTime();
                }
                else
                {
                    // Once the recover window has passed, a fresh show phase starts exactly as for
                    // a new map, rotating to the next view.
                    mapData.startDrawMapTime = 0;
                    mapData.startShowMapTime = (int)MonoSingleton<SystemClock>.Instance.Now;
                    mapData.validity = ConfGame.Last().default_boxValidity;
                    mapData.drawMapValidity = ConfGame.Last().mapRecoverTime;
                    mapData.diggedPoint.Clear();
                    BaseManager<MUserInfoManager>.Instance.userInfo.SaveCurMap(mapData);
                    // set map index
                    BaseManager<MUserInfoManager>.Instance.userInfo.CurrentMapShowIndex = BaseManager<MUserInfoManager>.Instance.userInfo.MapAmount;
                    WhichMapShow(BaseManager<MUserInfoManager>.Instance.userInfo.CurrentMapShowIndex);
                    // 地图次数+1
                    BaseManager<MUserInfoManager>.Instance.userInfo.MapAmount++;
                    // 最大显示个数3个地图+1
                    BaseManager<MUserInfoManager>.Instance.userInfo.MapAmount %= treasureMaps.Count;
                }
            }
        }
    }

    private void WhichMapShow(int index)
    {
        // An index beyond the last view returns before anything changes, leaving every view and
        // the tip as they were.
        if (index > treasureMaps.Count - 1)
        {
            return;
        }
        for (var i = 0; i < treasureMaps.Count; i++)
        {
            if (i == index)
            {
                treasureMaps[i].gameObject.SetActive(true);
                treasureMaps[i].Show();
            }
            else
            {
                treasureMaps[i].gameObject.SetActive(false);
            }
        }

        tipText.gameObject.SetActive(true);
        drawMapTransform.gameObject.SetActive(false);
        // Refreshing the countdown can itself call SetMapShow again if the show lifetime has
        // already run out.
        RefreshMapRemainTime();
    }

    private void HideAllMap()
    {
        for (var i = 0; i < treasureMaps.Count; i++)
        {
            treasureMaps[i].gameObject.SetActive(false);
        }

        remainTimeText.gameObject.SetActive(false);
        tipText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 是否显示地图补满界面
    /// </summary>
    private void SetDrawMapView()
    {
        drawMapTransform.gameObject.SetActive(true); 
    }
    /// <summary>
    /// 地图补满时间
    /// </summary>
    private void RefreshDrawMapTime()
    {
        var mapData = BaseManager<MUserInfoManager>.Instance.userInfo.GetCurMap();
        if (mapData == null || mapData.startDrawMapTime <= 0)
            return;
        // Remaining refill time is the draw start plus the window minus now; for example, start
        // 5000, window 7200 and now 6000 give 6200. At zero or below, SetMapShow moves on to the
        // next map.
        var remain = (int)(mapData.startDrawMapTime + mapData.drawMapValidity - MonoSingleton<SystemClock>.Instance.Now);
        if (remain <= 0)
        {
            SetMapShow();
            return;
        }
        drawMapRemainTime.text = CommonUtil.SecondToTimeFormat(remain);
    }
    /// <summary>
    /// 地图刷新时间
    /// </summary>
    private void RefreshMapRemainTime()
    {
        var mapData = BaseManager<MUserInfoManager>.Instance.userInfo.GetCurMap();
        if (mapData == null || mapData.startShowMapTime <= 0)
            return;
        // Remaining show time is the show start plus validity minus now; a result of zero or below
        // makes SetMapShow enter the recover phase instead of updating the text.
        var remain = (int)(mapData.startShowMapTime + mapData.validity - MonoSingleton<SystemClock>.Instance.Now);
        if (remain <= 0)
        {
            SetMapShow();
            return;
        }

        // The text is turned back on here because HideAllMap switches it off during the recover
        // phase, and WhichMapShow does not restore it.
        remainTimeText.gameObject.SetActive(true);
        remainTimeText.text = BaseManager<LanguageManager>.Instance.GetText(130002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language) + " " + CommonUtil.SecondToTimeFormat(remain);
    }

    /// <summary>
    /// 宝箱
    /// </summary>
    private void SetTreasureBox()
    {
        // With no stored boxes, one MBox is created per slot with ids 1 to 4, and the list is
        // saved so that each item can later find its record by id.
        var boxData = BaseManager<MUserInfoManager>.Instance.userInfo.GetBoxInfo();
        if (boxData == null)
        {
            boxData = new List<MBox>();
            for (var i = 0; i < treasureBoxs.Count; i++)
            {
                boxData.Add(new MBox(i+1));
            }
            BaseManager<MUserInfoManager>.Instance.userInfo.SaveBoxInfo(boxData);
        }

        for (var i = 0; i < treasureBoxs.Count; i++)
        {
            // Boxes are matched to slots by position, so the stored list needs at least one entry
            // per slot.
            treasureBoxs[i].SetData(boxData[i]);
        }
    }

    private void ShovelCountChange(object arg)
    {
        shovelCount.text = BaseManager<MUserInfoManager>.Instance.userInfo.Shovel.ToString();
    }
    /// <summary>
    /// 加速
    /// </summary>
    private void SpeedUpDrawMap()
    {
        // 观看广告
        AdManager.Instance.ShowRewardAd(null, AdvertisingCallback, "unknown");
    }
    /// <summary> 
    /// 广告播放成功
    /// </summary>
    private void AdvertisingCallback()
    {
        var mapData = BaseManager<MUserInfoManager>.Instance.userInfo.GetCurMap();
        // Each rewarded ad shortens the stored recover window by 21600. For example, 30000 becomes
        // 8400, while 10000 is clamped to 0; SetMapShow then finds the window elapsed and starts a
        // new map.
        mapData.drawMapValidity -= 21600;
        if (mapData.drawMapValidity < 0)
        {
            mapData.drawMapValidity = 0;
        }
        BaseManager<MUserInfoManager>.Instance.userInfo.SaveCurMap(mapData);
        SetMapShow();
    }

    private void PassOneSecond(object arg = null)
    {
        // The draw-map container being active marks the recover phase, so only the countdown
        // currently visible gets refreshed each second.
        if (drawMapTransform.gameObject.activeInHierarchy)
        {
            RefreshDrawMapTime();
        }
        else
        {
            RefreshMapRemainTime();
        }
    }

    private void DiggingTreasure(object arg)
    {
        if (arg == null)
            return;
        // A non-null argument must be a bool: true shows the mask while digging is in progress and
        // false hides it; a null argument is ignored.
        bool isDigging = (bool) arg;
        if (isDigging)
        {
            mask.gameObject.SetActive(true);
        }
        else
        {
            mask.gameObject.SetActive(false);
        }
    }

    private void RegisterEvent()
    {
        // The event subscriptions are made once in Initialize and stay in place until OnDestroy
        // removes them, including while the panel is not the top pop-up.
        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Subscribe(EventManagerType.ShovelChange, ShovelCountChange);
        EventManager.Subscribe(EventManagerType.DiggingTreasure, DiggingTreasure);
        CloseButton.onClick.AddListener(CloseTop);
        speedUpButton.onClick.AddListener(SpeedUpDrawMap);
    }

    private void UnRegisterEvent()
    {
        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Unsubscribe(EventManagerType.ShovelChange, ShovelCountChange);
        EventManager.Unsubscribe(EventManagerType.DiggingTreasure, DiggingTreasure);
        CloseButton.onClick.RemoveListener(CloseTop);
        speedUpButton.onClick.RemoveListener(SpeedUpDrawMap);
    }
    #endregion

    #region 系统方法

    protected override void OnDestroy()
    {
        // Base teardown runs first, and then the event and button handlers are removed.
        base.OnDestroy();
        UnRegisterEvent();
    }

    #endregion
}
