/*
 * Top bar of the home screen with lives, life timer, coins and the buy and setting buttons, plus a
 * host for the HomePageInterface prefab. Initialize finds widgets, wires listeners and events and
 * builds the home page once, guarded by isInit; Show, run from Start, plays lobby music, starts
 * server data loading, logs an enterHome event with the level, fills the counters and handles the
 * banner ad. Per-second and coin-change events keep the counters current until OnDestroy
 * unregisters them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour
{
    /// <summary>
    /// Guards Initialize; UnRegisterEvent clears it again.
    /// </summary>
    private bool isInit = false;
    private Text lifeText;
    private Text lifeTimeText;
    private Text moneyText;
    private Button addLifeButton;
    private Button addMoneyButton;
    private Button settingButton;
    [HideInInspector]
    public Transform coinTrans;
    private Transform interfaceContainer;

    /// <summary>
    /// Held as the InterfaceContainer base, though the instance is a HomePageInterface.
    /// </summary>
    private InterfaceContainer homePageInterface;

    private void Start()
    {
        ObdetecSDK.LogMainPageShow();
       
        Show();
        // Version checking runs only while HasCheckVersion is false; the new VersionUpdate's
        // coroutine runs on this component.
        if (!VersionUpdate.HasCheckVersion)
        {
            StartCoroutine(new VersionUpdate().CheckVersion());
        }
    }
    private void OnDestroy()
    {

        UnRegisterEvent();
    }
    public void Initialize()
    {
        // HomeScene may already have run this, so the Initialize inside Show then skips straight
        // past.
        if (!isInit)
        {
            lifeText = transform.Find("TopGroup/Stamina/HeartImage/HeartNumberText").GetComponent<Text>();
            lifeTimeText = transform.Find("TopGroup/Stamina/TimeText").GetComponent<Text>();
            moneyText = transform.Find("TopGroup/Money/CoinNumberText").GetComponent<Text>();
            coinTrans=transform.Find("TopGroup/Money/CoinImage");
            addLifeButton = transform.Find("TopGroup/Stamina/BuyStaminaButton").
            GetComponent<Button>();
            addMoneyButton = transform.Find("TopGroup/Money/BuyCoinButton").GetComponent<Button>();
            settingButton = transform.Find("TopGroup/SettingButton").GetComponent<Button>();
            interfaceContainer = transform.Find("ContentInterface");
            // Registration needs the buttons found above, and InitInterface needs
            // interfaceContainer, so this order holds.
            RegisterEvent();

            InitInterface();
            isInit = true;
        }
    }
    public void Show()
    {
        SoundPlay.Play("bg_lobby", "audio_lobby",true);
        MonoSingleton<ServerDataManager>.Instance.realStartCoroutine();
        Dictionary<string, int> param = new Dictionary<string, int>();
        param["level"]= BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.enterHome, param);//统计
        Initialize();
        SetData();
        // A new banner is requested each time, and Show is called only if the banner is not
        // already shown.
        AdManager.Instance.adBannerView.Request();//预先请求一条新的横幅广告
        if (!AdManager.Instance.adBannerView.shown)//显示当前请求的banner
        {
            AdManager.Instance.adBannerView.Show();
        }
       
        int lastADDay = PlayerPrefs.GetInt("HomeInterADDay", -1);
        int day = MonoSingleton<SystemClock>.Instance.day();
    }

    private void SetData()
    {
        moneyText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Coin.ToString();
        lifeText.text = BaseManager<MLifeManager>.Instance.GetLifeCount().ToString();
    }
    /// <summary>
    /// CoinChange handler: only the coin text needs updating here.
    /// </summary>
    private void RefreshData(object obj)
    {
        moneyText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Coin.ToString();
    }
    private void InitInterface()
    {
        // Built once: the prefab is cloned under ContentInterface with its local position,
        // rotation and scale reset, and a null prefab leaves no home page.
        if (homePageInterface == null)
        {
            GameObject homePageInterfaceObj = CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "HomePageInterface");
            if (homePageInterfaceObj != null)
            {
                GameObject instantiateObj = GameObject.Instantiate(homePageInterfaceObj);
                instantiateObj.transform.SetParent(interfaceContainer, false);
                instantiateObj.transform.localPosition = Vector3.zero;
                instantiateObj.transform.localRotation = Quaternion.identity;
                instantiateObj.transform.localScale = Vector3.one;
                instantiateObj.name = "HomePageInterface";
                homePageInterface = instantiateObj.GetComponent<HomePageInterface>();
                if (homePageInterface == null)
                {
                    // Adds the component when the prefab lacks it, so homePageInterface is set
                    // before Show is called.
                    homePageInterface = instantiateObj.AddComponent(typeof(HomePageInterface)) as InterfaceContainer;
                }
            
                // Show runs HomePageInterface.Initialize first, so the page is ready without a
                // separate call.
                homePageInterface.Show();

            }
        }
    }

    private void AddLifeButtonClick()
    {
        // Full lives show text 100002 as a message instead of the life panel.
        if (BaseManager<MLifeManager>.Instance.LifeFull())
            UiManager.Instance.ShowMessage(BaseManager<LanguageManager>.Instance.GetText(100002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language));
        else
            UiManager.Instance.Pop(Pop.GameLifePanel, "publicpanel");
    }

    private void AddMoneyButtonClick()
    {
        UiManager.Instance.Pop(Pop.GameShopPanel, "publicpanel");
    }

    private void SettingButtonClick()
    {
        UiManager.Instance.Pop(Pop.GameSettingPanel, "publicpanel");
    }

    /// <summary>
    /// Every tick refreshes the life count; at or above MLife.LifeMaxCount the timer shows text
    /// 40002, otherwise RemainRecoverSecond is formatted by SecondToTimeFormat.
    /// </summary>
    private void PassOneSecond(object obj)
    {
        lifeText.text = BaseManager<MLifeManager>.Instance.GetLifeCount().ToString();
        if (BaseManager<MLifeManager>.Instance.GetLifeCount() >= MLife.LifeMaxCount)
            lifeTimeText.text = BaseManager<LanguageManager>.Instance.GetText(40002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        else
        {
            lifeTimeText.text = CommonUtil.SecondToTimeFormat(BaseManager<MLifeManager>.Instance.RemainRecoverSecond);
        }
    }

    void RegisterEvent()
    {
        addLifeButton.onClick.AddListener(AddLifeButtonClick);
        addMoneyButton.onClick.AddListener(AddMoneyButtonClick);

        settingButton.onClick.AddListener(SettingButtonClick);

        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Subscribe(EventManagerType.CoinChange, RefreshData);
        // TaskManager.Init runs here, so once per Initialize pass rather than on every Show.
        MonoSingleton<TaskManager>.Instance.Init();
       
    }

    void UnRegisterEvent()
    {
        addLifeButton.onClick.RemoveListener(AddLifeButtonClick);
        addMoneyButton.onClick.RemoveListener(AddMoneyButtonClick);
        settingButton.onClick.RemoveListener(SettingButtonClick);
        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Unsubscribe(EventManagerType.CoinChange, RefreshData);
        // Clearing isInit means a later Initialize would repeat the lookups and registration.
        isInit = false;
    }
}
