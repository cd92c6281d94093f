/*
 * Lists every entry of LanguageManager.LanguageLabel as a toggle in one ToggleGroup, with the
 * current language selected. Picking a toggle after Show has finished, or pressing close, applies
 * the toggle that is on. If that language differs from the current one, it becomes current and the
 * game switches to the Start scene instead of closing the popup. Otherwise the popup just closes.
 * The finishShow flag keeps the toggles being built from triggering a close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static LanguageManager;

public class GameLanguagePanel : PopBase
{
    private Transform LanContainer;
    private ToggleGroup toggleGroup;
    private List<Toggle> languageToggles = new List<Toggle>();
    private Text titleText;
    /// <summary>
    /// False while Show builds the list; setting isOn on the current language's toggle raises
    /// onValueChanged, and this flag makes that call do nothing.
    /// </summary>
    private bool finishShow = false;
    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            titleText = transform.Find("BaseBoard/Title").GetComponent<Text>();
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            LanContainer = transform.Find("BaseBoard/ScrollView/Viewport/Container");
            toggleGroup = transform.Find("BaseBoard/ScrollView/Viewport/Container").GetComponent<ToggleGroup>();
            RegisterEvent();
            base.Initialize();
        }
    }

    //注册事件
    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(CloseButtonClick);
    }

    private void UnRegisterEvent()
    {
        CloseButton.onClick.RemoveListener(CloseButtonClick);
    }
    public override void Show(object arg = null)
    {
        finishShow = false;
        ShowAnimation();
        Initialize();
        var allLan = BaseManager<LanguageManager>.Instance.LanguageLabel;
        // The items of an earlier Show are removed, so each language is listed once.
        languageToggles.ForEach(x => Destroy(x.gameObject));
        languageToggles.Clear();
        foreach (var item in allLan)
        {
            GameObject prefab = CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "LanguageItem");//读取预制体  
            GameObject obj = Instantiate(prefab);//生成游戏物件  
            Toggle toggle = obj.GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(onValueChange);
            // Putting every toggle in the container's ToggleGroup leaves at most one language on
            // at a time.
            toggle.group = toggleGroup;
            obj.name = "lan_" + item.Key.ToString();
            obj.transform.SetParent(LanContainer);
            obj.transform.localScale = Vector3.one;
            languageToggles.Add(toggle);
            // setData stores the language enum on the item; CloseButtonClick reads it back from
            // there.
            obj.transform.GetComponent<LanguageItem>().setData(item.Key, item.Value);
            if (item.Key == BaseManager<LanguageManager>.Instance.CurLanguage)
            {
                toggle.isOn = true;
            }
        }

        titleText.text = BaseManager<LanguageManager>.Instance.GetText(30004,
           BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        base.Show(arg);
        finishShow = true;
    }

    void onValueChange(bool value)
    {
        // Events with value false come from the toggle being switched off and are ignored, so one
        // selection closes the panel only once.
        if (value && finishShow)
        {
            CloseButtonClick();
        }

    }


    private void CloseButtonClick()
    {
        foreach (Toggle item in languageToggles)
        {
            // The first toggle that is on decides; if it holds the current language, the loop
            // breaks and the panel simply closes.
            if (item.isOn)
            {
                Language lang = item.transform.GetComponent<LanguageItem>().language;
                if (lang != BaseManager<LanguageManager>.Instance.CurLanguage)
                {
                    BaseManager<LanguageManager>.Instance.CurLanguage = lang;
                    // Switching scenes replaces the popup, so return skips CloseTop.
                    MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Start);
                    return;
                }
                break;
            }
        }

        CloseTop();
    }

    //退出
    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }

}
