/*
 * Runs the home page's level, treasure map, chest, free coin and super chest buttons. Initialize
 * finds the child widgets by path and wires button listeners and EventManager subscriptions once;
 * Show then refreshes the level text, starts a pending level-clear coin animation, may prompt a
 * Facebook connect and sets badges. Badges depend on user level (treasure map from 12, chest from
 * 16) and on PlayerPrefs click flags that hide a warn badge once its button is opened. OnDestroy
 * removes what RegisterEvent added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Scripts.DataManager.Table;

public class HomePageInterface : InterfaceContainer
{
    private Button startLevelButton;
    private Text startLevelText;
    private Text levelCharacterText;
    private Button treasureMapButton;
    private Button freeCoinButton;
    private Button chestButton;
    private Button superChestButton;

    private Text shovelCount;
    private Transform redPointTrans;
    private Transform tipUnlockTrans;
    private Transform chestTipTrans;

    /// <summary>
    /// Warn badges stay visible until the matching button's PlayerPrefs click flag is set.
    /// </summary>
    private Transform treasureMapWarn;
    private Transform chestButtonWarn;
    private Transform superChestWarn;

    private Animator buttonAnimator;

    public override void Initialize()
    {
        // UnInitialzied turns false only when base.Initialize runs at the end of this block, so
        // lookups and registrations happen once per instance even though Show calls Initialize
        // every time.
        if (UnInitialzied)
        {
            // These paths must match the prefab hierarchy: a renamed child makes Find return null
            // and the GetComponent call throw.
            startLevelButton = transform.Find("EnterGame/StartButton").GetComponent<Button>();
            treasureMapButton = transform.Find("TreasureButton").GetComponent<Button>();
            chestButton = transform.Find("ChestButton").GetComponent<Button>();
            freeCoinButton = transform.Find("FreeCoinButton").GetComponent<Button>();
            superChestButton = transform.Find("SuperChestButton").GetComponent<Button>();


            shovelCount = transform.Find("TreasureButton/RedPoint/ShovelCount").GetComponent<Text>();
            redPointTrans = transform.Find("TreasureButton/RedPoint");
            tipUnlockTrans = transform.Find("TreasureButton/TipImage");
            chestTipTrans = transform.Find("ChestButton/TipImage");

            treasureMapWarn = transform.Find("TreasureButton/WarnImage");
            chestButtonWarn = transform.Find("ChestButton/WarnImage");
            superChestWarn = transform.Find("SuperChestButton/WarnImage");


            levelCharacterText = startLevelButton.transform.Find("LayoutContainer/LevelCharacterText").GetComponent<Text>();
            startLevelText = startLevelButton.transform.Find("LayoutContainer/LevelText").GetComponent<Text>();

            buttonAnimator = transform.Find("EnterGame").GetComponent<Animator>();
            // Must come after every lookup above, since it adds listeners to those buttons.
            RegisterEvent();
            base.Initialize();

            // Debug flags can remove the treasure map and chest entries entirely.
            treasureMapButton.gameObject.SetActive(!MonoSingleton<DebugConfig>.Instance.hideTreasureMap);
            chestButton.gameObject.SetActive(!MonoSingleton<DebugConfig>.Instance.hideTreasureChest);
            //当前的superTask数据可能是读取服务器数据前的空数据，先隐藏SuperChest入口
            superChestButton.gameObject.SetActive(false);

            //统计
            BlastAnalytics.Analytics(BlastAnalytics.event_10001TB);
        }

    }

    public override void Show()
    {
        // Initialize goes first because every later step uses the widgets it finds.
        Initialize();
        RefreshInterface();
        ShowFBLoginView();
        RefreshData();
        SetSuperChestButtonState();

    }
    private void RefreshData()
    {
        // Treasure map unlocks at level 12: below it every badge is off; from 12 the shovel count
        // text is updated and the warn badge stays on until the button is first clicked, e.g.
        // level 14 with no click flag shows it.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < 12)
        {
            redPointTrans.gameObject.SetActive(false);
            tipUnlockTrans.gameObject.SetActive(false);
            treasureMapWarn.gameObject.SetActive(false);
        }
        else
        {
            redPointTrans.gameObject.SetActive(false);
            tipUnlockTrans.gameObject.SetActive(false);
            shovelCount.text = BaseManager<MUserInfoManager>.Instance.userInfo.Shovel.ToString();
            if (PlayerPrefs.GetInt("TreasureMapButtonClick") > 0)
            {
                treasureMapWarn.gameObject.SetActive(false);
            }
            else
            {
                treasureMapWarn.gameObject.SetActive(true);
            }
        }

        // Chest badges follow the same rule with the level 16 threshold and the ChestButtonClick
        // flag.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < 16)
        {
            chestTipTrans.gameObject.SetActive(false);

            chestButtonWarn.gameObject.SetActive(false);
        }
        else
        {
            chestTipTrans.gameObject.SetActive(false);
            if (PlayerPrefs.GetInt("ChestButtonClick") > 0)
            {
                chestButtonWarn.gameObject.SetActive(false);
            }
            else
            {
                chestButtonWarn.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The object parameter matches the EventManager handler shape for SuperChestDataChange; Show
    /// calls it with the default null.
    /// </summary>
    void SetSuperChestButtonState(object arg=null)
    {
        // With hideSuperChest set this returns at once, leaving the button hidden as Initialize
        // left it.
        if(MonoSingleton<DebugConfig>.Instance.hideSuperChest) return;
        if (MonoSingleton<TaskManager>.Instance.SuperChestIsOpen())
        {
            superChestButton.gameObject.SetActive(true);
            if(MonoSingleton<TaskManager>.Instance.IsAcceptPrize())
                superChestWarn.gameObject.SetActive(true);
            else
                superChestWarn.gameObject.SetActive(false);
        }
        else
        {
            superChestButton.gameObject.SetActive(false);
        }
    }
    public override void Hide()
    {
    }
    private void ShowFBLoginView()
    {
        // logintime holds a tick count as a string; an empty or missing value skips the prompt,
        // and a non-numeric one makes Convert.ToInt64 throw.
        string loginTime = CacheUtil.GetString("logintime", String.Empty);
        if (string.IsNullOrEmpty(loginTime))
            return;
        Int64 starTime = Convert.ToInt64(loginTime);
        TimeSpan ts1 = new TimeSpan(starTime);
        TimeSpan ts2 = new TimeSpan(DateTime.UtcNow.Ticks);
        // Whole days between the stored ticks and UTC now; days > 1 needs at least two full days,
        // e.g. a stored time 49 hours ago gives 2.
        int days = (ts2 - ts1).Days;
        if (days > 1 && string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.openid)&&!GameController.IsPopConnectFBViewToday)
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameConnectFacebookPrompt, "publicpanel");
            GameController.IsPopConnectFBViewToday = true;
        }
       
    }
    private void RefreshInterface()
    {
        // Kept disabled so the start button rests unless the level-clear sequence below plays.
        buttonAnimator.enabled = false;
        levelCharacterText.text = BaseManager<LanguageManager>.Instance.GetText(10000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        startLevelText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Level.ToString();

        StartCoroutine(LevelClearAnimation());
    }
    public IEnumerator LevelClearAnimation()
    {
        // No pending reward means no animation, and the buttons stay interactable.
        if (BaseManager<LevelHelper>.Instance.LevelClearReward <= 0)
            yield break;
        //禁用按钮
        treasureMapButton.interactable = false;
        // Buttons stay locked through the sequence: 0.2 s pause, coin effect, 2 s, then coins are
        // added and the start button animates for 0.5 s, about 2.7 s in all.
        startLevelButton.interactable = false;
        yield return new WaitForSeconds(0.2f);
        //播放得分动画
        ShowGetCoinAnim();
        yield return new WaitForSeconds(2);
        //启用动画
        buttonAnimator.enabled = true;
        // Reads LevelClearReward before the Reset below clears the recorded level data, so these
        // two calls must keep this order.
        BaseManager<MUserInfoManager>.Instance.AddCoin(BaseManager<LevelHelper>.Instance.LevelClearReward);
        //清除已记录关卡数据
        BaseManager<LevelHelper>.Instance.Reset();
        //播放通关动画
        buttonAnimator.Play("StartButton");
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ShowGuide());
        //启用按钮
        treasureMapButton.interactable = true;
        startLevelButton.interactable = true;
        buttonAnimator.enabled = false;
    }

    private IEnumerator PlayCollectCoinAnim()
    {
        // Spawns the coin effect under this panel keeping its local layout, plays the collect
        // sound and destroys the effect after 2.5 s.
        GameObject coineffect = GameObject.Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("uieffect", "GoldRotation-FX00"));

        coineffect.transform.SetParent(transform, false);
        SoundPlay.PlaySFX("collectCoin",false);
        yield return new WaitForSeconds(2.5f);
        Destroy(coineffect);


    }
    private IEnumerator ShowGuide()
    {
        yield return new WaitForEndOfFrame();
        int userLevel = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        // The home guide shows once: only at level exactly 12, with the treasure map visible and
        // the ExcavateTreasure flag unset; the flag is saved before showing so a later Show does
        // not repeat it.
        if (!MonoSingleton<DebugConfig>.Instance.hideTreasureMap && userLevel == 12 && CacheUtil.GetInt("ExcavateTreasure", 0)<=0)
        {

            CacheUtil.SaveInt("ExcavateTreasure", 1);
            MonoSingleton<GuideManager>.Instance.ShowGuide(GuideType.InHome, userLevel);
        }
    }

    /// <summary>
    /// Each subscription and listener here is mirrored in UnRegisterEvent, which OnDestroy calls; a
    /// new one must be added to both.
    /// </summary>
    void RegisterEvent()
    {
        EventManager.Subscribe(EventManagerType.ShowGetCoinAnim, ShowGetCoinAnim);
        startLevelButton.onClick.AddListener(StartLevelClick);
        treasureMapButton.onClick.AddListener(OpenTreasureMapPanel);
        chestButton.onClick.AddListener(OpenChestPanel);

        freeCoinButton.onClick.AddListener(freeCoin);

        superChestButton.onClick.AddListener(OpenSuperChestPanel);
        EventManager.Subscribe(EventManagerType.LevelChange, levelChange);
        EventManager.Subscribe(EventManagerType.ShovelChange, ShovelCountChange);
        EventManager.Subscribe(EventManagerType.SuperChestDataChange, SetSuperChestButtonState);
    }

    void UnRegisterEvent()
    {
        EventManager.Unsubscribe(EventManagerType.ShowGetCoinAnim, ShowGetCoinAnim);
        treasureMapButton.onClick.RemoveListener(OpenTreasureMapPanel);
        freeCoinButton.onClick.RemoveListener(freeCoin);
        startLevelButton.onClick.RemoveListener(StartLevelClick);
        chestButton.onClick.RemoveListener(OpenChestPanel);
        superChestButton.onClick.RemoveListener(OpenSuperChestPanel);
        EventManager.Unsubscribe(EventManagerType.LevelChange, levelChange);
        EventManager.Unsubscribe(EventManagerType.ShovelChange, ShovelCountChange);
        EventManager.Unsubscribe(EventManagerType.SuperChestDataChange, SetSuperChestButtonState);
    }

    void freeCoin()
    {
        // The success callback freeCoinSucess pops the reward panel; null is passed for the other
        // callback.
        AdManager.Instance.ShowRewardAd(null,freeCoinSucess,"homeFreeCoin");
    }

    void freeCoinSucess()
    {
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameRewardPanel, "publicpanel", 200);
    }

    /// <summary>
    /// The object parameter fits the EventManager handler shape, so this also serves the
    /// ShowGetCoinAnim event.
    /// </summary>
    public void ShowGetCoinAnim(object obj = null)
    {
        StartCoroutine(PlayCollectCoinAnim());
    }

    void ShovelCountChange(object arg)
    {
        this.shovelCount.text = BaseManager<MUserInfoManager>.Instance.userInfo.Shovel.ToString();
    }
    void OpenTreasureMapPanel()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_50001TB);
        MonoSingleton<GuideManager>.Instance.ClearGuideUI();
        // Below level 12 only the unlock tip opens; from 12 the click flag is saved so RefreshData
        // keeps the warn badge hidden afterwards, and the chest below uses the same gate at 16.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < 12)
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameUnlockTipPanel, "publicpanel", TipUnlockType.TreasureMapUnlock);
        else
        {
            PlayerPrefs.SetInt("TreasureMapButtonClick", 1);
            treasureMapWarn.gameObject.SetActive(false);
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameExcavateTreasurePanel, "publicpanel");
        }

    }
    void OpenChestPanel()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_60001TB);
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < 16)
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameUnlockTipPanel, "publicpanel", TipUnlockType.CrystalChestUnlock);
        else
        {
            PlayerPrefs.SetInt("ChestButtonClick", 1);
            chestButtonWarn.gameObject.SetActive(false);
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameChestPanel, "publicpanel");
        }
    }

    void OpenSuperChestPanel()
    {
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameSuperChestTaskPanel,"publicpanel");
    }

    void levelChange(object arg)
    {
        startLevelText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Level.ToString();
    }
    void StartLevelClick()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_10005TB);
        // Past the last configured level, for example level 501 with levelMax 500, GameTasPanel
        // pops instead of loading a level.
        if(BaseManager<MUserInfoManager>.Instance.userInfo.Level >ConfGame.Get(0).levelMax )
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameTasPanel, "publicpanel");
            return;
        }
        if (BaseManager<MLifeManager>.Instance.GetLifeCount() > 0)
        {
            BaseManager<LevelsManager>.Instance.loadLevel(BaseManager<MUserInfoManager>.Instance.userInfo.Level);
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameStartPanel, "publicpanel", GameStartPanel.GameStartType.Start);
        }
        else
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameLifePanel, "publicpanel");
        }
        // Runs after either life branch: on level 1 with FirstGuide at most 1 it advances the
        // first guide and saves 2 so this happens only once.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level == 1 && CacheUtil.GetInt("FirstGuide", 0) <= 1)
        {
            MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
            CacheUtil.SaveInt("FirstGuide", 2);
        }
    }

    void OnDestroy()
    {
        UnRegisterEvent();
    }
}
