/*
 * A rate-the-app popup. Show logs an analytics event with the player's level, starts the show
 * animation, binds the child Text and Button components while isInit is false, fills the three
 * labels with localized text for the cached language, and then defers to the base popup. The close
 * and rate buttons both close the top popup and switch to the home scene when a game is in
 * progress. The rate button also logs a click event and opens an external page. Listeners are
 * added during initialization and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameRateUsPanel : PopBase
{
    private Text rateText;
    private Text starText;
    private Text rateUsText;
    private Button closeButton;
    private Button rateUsButton;

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Find paths are relative to this panel. If a child is missing, Find returns null and the
    /// GetComponent call throws.
    /// </summary>
    public override void Initialize()
    {
        if (!isInit)
        {
            rateText = transform.Find("BgImage/RateText").GetComponent<Text>();
            starText = transform.Find("BgImage/StarText").GetComponent<Text>();
            rateUsText = transform.Find("RateUsButton/GreenImage/RateUsText").GetComponent<Text>();

            closeButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            rateUsButton = transform.Find("RateUsButton/GreenImage").GetComponent<Button>();

            // Listeners are added inside the isInit guard, so a later Initialize call skips this
            // block once the base call has set isInit.
            RegisterEvent();
            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        closeButton.onClick.AddListener(CloseClick);
        rateUsButton.onClick.AddListener(RateUsButtonClick);
    }

    private void UnRegisterEvent()
    {
        closeButton.onClick.RemoveListener(CloseClick);
        rateUsButton.onClick.RemoveListener(RateUsButtonClick);
    }

    private void CloseClick()
    {
        // The popup is closed before any scene switch is requested.
        CloseTop();
        if (GameBase.Instance.InGame())
        {
            GameBase.Instance.SwitchScene(GameBase.Scenes.Home);
        }
    }

    private void RateUsButtonClick()
    {
        var dic = new Dictionary<string, int>();
        dic["level"] = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.clickRate, dic);

        // The same close-and-return steps as CloseClick run after the click is logged.
        CloseTop();
        if (GameBase.Instance.InGame())
        {
            GameBase.Instance.SwitchScene(GameBase.Scenes.Home);
        }
        // The page opens after the scene switch has been requested, so it happens whether or not a
        // game was running.
        Application.OpenURL("https://www.apple.com/iphone/");
    }

    public override void Show(object arg = null)
    {
        var dic = new Dictionary<string, int>();
        dic["level"] = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.enterRate, dic);

        ShowAnimation();
        // Show can run before Start, and RefreshPanel needs the Text references that Initialize
        // binds, so Initialize is called here first.
        Initialize();
        RefreshPanel();
        base.Show(arg);
    }

    private void RefreshPanel()
    {
        // Every label is looked up by text id for the language in the cached settings, so the
        // panel reflects the current language each time it is shown.
        rateUsText.text = BaseManager<LanguageManager>.Instance.GetText(70000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        rateText.text = BaseManager<LanguageManager>.Instance.GetText(70001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        starText.text = BaseManager<LanguageManager>.Instance.GetText(70002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);

    }

    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
}
