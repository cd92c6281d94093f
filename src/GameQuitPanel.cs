/*
 * Runs the confirmation popup for leaving a level. Each Show reloads its four labels in the cached
 * language. The quit button consumes one life, switches to the Home scene and logs the player's
 * level. The close button only closes the popup. Initialize runs its lookups only while isInit is
 * false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameQuitPanel : PopBase
{
    private Button quitButton;
    private Text titleQuitGameText;
    private Text youLoseText;
    private Text lifeText;
    private Text quitText;

    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            titleQuitGameText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            youLoseText = transform.Find("BgImage/LoseText").GetComponent<Text>();
            lifeText = transform.Find("BgImage/LifeText").GetComponent<Text>();
            quitText = transform.Find("QuitButton/GreenImage/QuitText").GetComponent<Text>();
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            quitButton = transform.Find("QuitButton/GreenImage").GetComponent<Button>();
            RegisterEvent();
            base.Initialize();
        }
    }

    public override void Show(object arg = null)
    {
        ShowAnimation();
        Initialize();
        // The texts are re-read on every Show, so a language changed since the last opening is
        // used.
        SetTextByLanguage();
        base.Show(arg);
    }

    private void SetTextByLanguage()
    {
        titleQuitGameText.text = BaseManager<LanguageManager>.Instance.GetText(20000,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        youLoseText.text = BaseManager<LanguageManager>.Instance.GetText(20001,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        lifeText.text = BaseManager<LanguageManager>.Instance.GetText(20002,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        quitText.text = BaseManager<LanguageManager>.Instance.GetText(20003,
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    //注册事件
    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(CloseButtonClick);
        quitButton.onClick.AddListener(QuitButtonClick);
    }

    private void UnRegisterEvent()
    {
        CloseButton.onClick.RemoveListener(CloseButtonClick);
        quitButton.onClick.RemoveListener(QuitButtonClick);
    }

    private void QuitButtonClick()
    {
        //生命值消费
        BaseManager<MLifeManager>.Instance.ConsumeLife(1);
        // The life is consumed before the scene switch; the level for analytics is read after it.
        MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Home);
        var userInfo = BaseManager<MUserInfoManager>.Instance.userInfo;
        Dictionary<string, int> eventParam = new Dictionary<string, int>();
        eventParam["level"] = userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.event_10010TB, eventParam);
    }

    private void CloseButtonClick()
    {
        // Closing keeps the player in the level and costs no life.
        CloseTop();
    }

    //退出
    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
}
