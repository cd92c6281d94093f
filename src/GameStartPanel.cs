/*
 * Runs the popup shown before a level, in Start or Retry mode. Show resets LevelHelper, reads the
 * GameStartType from its argument and then fills the level number, the localized labels, three
 * booster slots and one goal item per goal of the current level design. The mode decides the play
 * label, whether the try-again sound plays, whether the +3 button is hidden and what closing does.
 * On the first Initialize in Retry mode, an interstitial ad is shown. Pressing play clears the
 * popups, starts the level and sends analytics, and a coroutine may open a booster guide on level
 * 7.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 开始游戏界面
/// </summary>
public class GameStartPanel : PopBase
{
    private Text levelText;
    private Text selectItemText;
    private Text playText;
    private Text titleLevelText;
    private Image addThreeImage;
    private Image threeImage;

    #region UI控件
    /// <summary>
    /// 开始游戏
    /// </summary>
    private Button playButton;
    /// <summary>
    /// 广告+3步道具
    /// </summary>
    private Button addThreeButton;

    #endregion
    #region 变量
    /// <summary>
    /// 游戏开始类型
    /// </summary>
    public GameStartType startType;
    /// <summary>
    /// 使用的道具列表
    /// </summary>
    private List<FrontBoosterItem> itemList = new List<FrontBoosterItem>();

    /// <summary>
    /// 游戏展示的道具编号
    /// </summary>
    private int[] itemIDs = new int[] { 100, 101, 102 };
    /// <summary>
    /// 游戏展示的道具预制体
    /// </summary>
    private string[] boostersPrefabName = new string[] { "AddHorvGrayBombBooster", "AddGrayBombBooster", "AddDisoBombBooster" };


    /// <summary>
    /// Receives one GoalItem per goal; itemContainer receives the three booster slots.
    /// </summary>
    private Transform targetContainer;
    private Transform itemContainer;

    /// <summary>
    /// Declared as the shared base type but filled with the HorizontalLayoutGroup on
    /// targetContainer; SetGoalsItem sets its spacing.
    /// </summary>
    private HorizontalOrVerticalLayoutGroup horizontalLayout;
    #endregion
    
    #region 初始化与资源释放
    private void Start()
    {

        Initialize();
        
    }


    /// <summary>
    /// The lookups and listener registration run only while isInit is false, so Show and Start
    /// together register each handler once.
    /// </summary>
    public override void Initialize()
    {
        if (!isInit)
        {

            targetContainer = transform.Find("TargetContainer");
            itemContainer = transform.Find("ItemContainer");

            levelText = transform.Find("BaseBoard/TextLayout/LevelText").GetComponent<Text>();

            titleLevelText = transform.Find("BaseBoard/TextLayout/TitleText").GetComponent<Text>();

            selectItemText = transform.Find("SelectText").GetComponent<Text>();

            playText = transform.Find("PlayButton/GreenImage/PlayText").GetComponent<Text>();

            addThreeImage = transform.Find("PlayButton/GreenImage/AddThreeImage").GetComponent<Image>();

            threeImage = transform.Find("AddThreeButton/Image").GetComponent<Image>();

            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();

            playButton = transform.Find("PlayButton/GreenImage").GetComponent<Button>();

            addThreeButton = transform.Find("AddThreeButton").GetComponent<Button>();

            // Fetched as HorizontalLayoutGroup, so a TargetContainer without a horizontal group
            // leaves this null and SetGoalsItem throws when it sets spacing.
            horizontalLayout = targetContainer.transform.GetComponent<HorizontalLayoutGroup>();


            RegisterEvent();
        }

        // On the first Initialize of a Retry panel (its Show; Start then finds it done): an analytics
        // event records whether an interstitial was loaded, then Show is called on the ad either
        // way. Another event fires from the ad's callback.
        if (startType == GameStartType.Retry && !isInit)
        {
            if (AdManager.Instance.adInterstitial.IsLoaded())
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_31001TBAD);
            }
            else
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_31002TBAD);
            }
            AdManager.Instance.adInterstitial.Show(() =>
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_31003TBAD);
            },"GameFail");
        }
        base.Initialize();
    }

    private void RegisterEvent()
    {
        playButton.onClick.AddListener(PlayGameClick);
        addThreeButton.onClick.AddListener(AddThreeMoveClick);
        CloseButton.onClick.AddListener(CloseButtonClick);
    }

    private void UnRegisterEvent()
    {
        playButton.onClick.RemoveListener(PlayGameClick);
        addThreeButton.onClick.RemoveListener(AddThreeMoveClick);
        CloseButton.onClick.RemoveListener(CloseButtonClick);
    }
    #endregion


    /// <summary>
    /// Passed boxed as Show's argument; Retry also plays the try-again sound, keeps the +3 button's
    /// state and sends the player Home on close.
    /// </summary>
    public enum GameStartType
    {
        Start,
        Retry
    }

    public override void Show(object arg = null)
    {
        // LevelHelper is reset first, so ExtraMove and FrontBoosters from an earlier attempt do
        // not reach this attempt's analytics or its booster event.
        BaseManager<LevelHelper>.Instance.Reset();
        ShowAnimation();
        // arg must be a boxed GameStartType: the default null argument throws
        // NullReferenceException on unboxing, and any other type throws InvalidCastException.
        startType = (GameStartType)arg;
        Initialize();
        RefreshInterface(startType);
        // Started before base.Show; the coroutine waits 0.35 s on its own, so the guide check
        // happens after this method returns.
        StartCoroutine(ShowGuide());
        base.Show(arg);
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    /// <param name="st">GameStartType</param>
    private void RefreshInterface(GameStartType st)
    {
        // Every label and sprite is fetched by text id in the cached language; the level number
        // comes straight from the user info.
        titleLevelText.text = BaseManager<LanguageManager>.Instance.GetText(10000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        selectItemText.text = BaseManager<LanguageManager>.Instance.GetText(10003, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        threeImage.sprite = BaseManager<LanguageManager>.Instance.GetTxtImage(10001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        levelText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Level.ToString();
        addThreeImage.sprite = BaseManager<LanguageManager>.Instance.GetTxtImage(10001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        if (st == GameStartType.Start)
        {
            playText.text = BaseManager<LanguageManager>.Instance.GetText(10001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        }
        else if (st == GameStartType.Retry)
        {
            SoundPlay.PlaySFX("game_tryagain");
            playText.text = BaseManager<LanguageManager>.Instance.GetText(10002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        }
        // The +3 button and image are set first, then the booster slots and goal items are
        // instantiated.
        RegreshAddThreeState();
        RefreshUIByAd(false);
        SetBoosterItem();
        SetGoalsItem();
    }


    /// <summary>
    /// 刷新添加步数状态
    /// </summary>
    private void RegreshAddThreeState()
    {
        // Start mode hides the +3 button; Retry mode leaves its active state as it was.
        if (startType == GameStartType.Start)
        {
            addThreeButton.gameObject.SetActive(false);
        }
        else if (startType == GameStartType.Retry)
        {
        }
    }

    /// <summary>
    /// 设置目标显示
    /// </summary>
    private void SetGoalsItem()
    {
        var goals = BaseManager<LevelsManager>.Instance.currLevelDesign.goals;
        for (int i = 0; i < goals.Count; i++)
        {
            // One GoalItem prefab is created per goal, and the GoalItem component is added if the
            // prefab lacks it.
            var item = GameObject.Instantiate(PrefabsManager.Instance.GetPrefab("publicpanel", "GoalItem"));
            // SetParent keeps the world position, so the local values are reset right after to put
            // the item at the container's origin with unit scale.
            item.transform.SetParent(targetContainer);
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
            var goalItem = item.GetComponent<GoalItem>();
            if (goalItem == null)
            {
                goalItem = item.AddComponent<GoalItem>();
            }
            goalItem.SetData(goals[i]);
        }

        // The spacing follows the container's current child count: 2 children get 30, 3 get 20,
        // and any other count gets 0.
        if (targetContainer.childCount == 2) {
            horizontalLayout.spacing = 30;
        } else if (targetContainer.childCount == 3) {
            horizontalLayout.spacing = 20;
        } else {
            horizontalLayout.spacing = 0;
        }
    }
    #region 道具相关操作
    private void SetBoosterItem()
    {
        // Emptied first so that itemList holds only the three slots created in this call.
        itemList.Clear();
        for (int i = 0; i < 3; i++)
        {
            var boosterObject = GameObject.Instantiate(PrefabsManager.Instance.GetPrefab("publicpanel", "FrontBoosterItem"));
            boosterObject.transform.SetParent(itemContainer);
            boosterObject.transform.localPosition = Vector3.zero;
            boosterObject.transform.localRotation = Quaternion.identity;
            boosterObject.transform.localScale = Vector3.one;
            var boosterItem = boosterObject.GetComponent<FrontBoosterItem>();
            if (boosterItem == null)
            {
                boosterItem = boosterObject.AddComponent<FrontBoosterItem>();
            }
            // itemIDs and boostersPrefabName match by index, so slot i gets id itemIDs[i] with
            // prefab name boostersPrefabName[i]; the loop bound of 3 matches both arrays' length.
            boosterItem.SetData(itemIDs[i], boostersPrefabName[i]);
            itemList.Add(boosterItem);
        }
    }
    #endregion
    #region 按键响应事件区
    /// <summary>
    /// 开始游戏点击事件
    /// </summary>
    private void PlayGameClick()
    {


        // Popups are cleared before StartLevel, so the level begins with an empty popup stack,
        // this panel included.
        UiManager.Instance.ClearPop();
        BaseManager<LevelsManager>.Instance.StartLevel(BaseManager<MUserInfoManager>.Instance.userInfo.Level);

        Dictionary<string, int> eventParams = new Dictionary<string, int>();
        eventParams["level"] = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        // add3 is 1 when LevelHelper holds any extra moves; for example, ExtraMove 3 gives 1 and 0
        // gives 0.
        eventParams["add3"] = BaseManager<LevelHelper>.Instance.ExtraMove > 0 ? 1 : 0;
        if (startType == GameStartType.Retry)
        {
            eventParams["retry"] = 1;
            BlastAnalytics.Analytics(BlastAnalytics.event_10009TB, eventParams);
        }
        else
        {
            eventParams["retry"] = 0;
            BlastAnalytics.Analytics(BlastAnalytics.event_10006TB,eventParams);
        }
        // The booster event fires only when at least one front booster was chosen; an empty list
        // starts the level without it.
        if (BaseManager<LevelHelper>.Instance.FrontBoosters.Count>0)
        {
            EventManager.Fire(EventManagerType.UseFrontBoosterForStartGame, null);
        }
        
        TaskManager.Instance.UseGameBoosterCounted = false;
    }
    /// <summary>
    /// +3步按钮
    /// </summary>
    private void AddThreeMoveClick()
    {
    }

    /// <summary>
    /// 根据是否播放广告刷新界面显示
    /// </summary>
    /// <param name="isAdPlayed">是否播放广告</param>
    private void RefreshUIByAd(bool isAdPlayed)
    {

        // Hides the +3 image on the play button whatever isAdPlayed holds.
        addThreeImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭按键响应事件
    /// </summary>
    private void CloseButtonClick()
    {
        // Closing in Retry mode switches to the Home scene; in Start mode it only closes this
        // popup.
        if (startType == GameStartType.Retry)
        {
            GameBase.Instance.SwitchScene(GameBase.Scenes.Home,true);
        }
        else
        {
            CloseTop();
        }
    }
    #endregion
    
    protected override void ShowAnimation()
    {
        base.ShowAnimation();
    }
    IEnumerator ShowGuide()
    {
        // The guide opens only on level 7, and only if the player owns at least one each of goods
        // 100, 101 and 102, the same ids as the three booster slots.
        yield return new WaitForSeconds(0.35f);
        var level = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        if (level == 7 && BaseManager<MUserInfoManager>.Instance.GetGoodsCount(100) > 0 
            && BaseManager<MUserInfoManager>.Instance.GetGoodsCount(101) > 0 
            && BaseManager<MUserInfoManager>.Instance.GetGoodsCount(102) > 0)
        {
            MonoSingleton<GuideManager>.Instance.ShowGuide(GuideType.InHome, level);
        }
        
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the three handlers added in RegisterEvent.
        UnRegisterEvent();
    }

}
