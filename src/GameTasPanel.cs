/*
 * Pop-up that fills three labels with localized text each time it is shown. Both its close button
 * and its main button simply close the top pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTasPanel : PopBase {
    /// <summary>
    /// 那么多好玩的，更新记得回来玩哦～～！
    /// </summary>
    private Text moreLiveText;
    /// <summary>
    /// 我们会尽快更新开发下一章节...
    /// </summary>
    private Text soonText;
    /// <summary>
    /// 更多关卡
    /// </summary>
    private Text tasText;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private Button closeButton;
    /// <summary>
    /// 更多关卡按钮
    /// </summary>
    private Button tasButton;

    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        // Lookups and listener registration run only while isInit is false, so the buttons get one
        // listener each.
        if (!isInit)
        {
            moreLiveText = transform.Find("BgImage/MoreLiveText").GetComponent<Text>();
            soonText = transform.Find("BgImage/SoonText").GetComponent<Text>();
            tasText = transform.Find("TasButton/GreenImage/TasText").GetComponent<Text>();
            closeButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            tasButton = transform.Find("TasButton/GreenImage").GetComponent<Button>();
            RegisterEvenet();
            base.Initialize();
        }
    }

    public override void Show(object arg=null)
    {
        Initialize();
        // The text is reread on every Show, so a change of the cached language is picked up the
        // next time the panel opens.
        RefrehPanel();
        base.Show(arg);
    }

    //刷新数值
    private void RefrehPanel()
    {
        // The language comes from the cached info and is passed to each lookup. Each label has its
        // own fixed text id.
        moreLiveText.text = BaseManager<LanguageManager>.Instance.GetText(90000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        soonText.text = BaseManager<LanguageManager>.Instance.GetText(90001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        tasText.text = BaseManager<LanguageManager>.Instance.GetText(50001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    //绑定事件
    private void RegisterEvenet()
    {
        closeButton.onClick.AddListener(CloseClick);
        tasButton.onClick.AddListener(TasButtonClick);
    }

    //释放事件
    private void UnRegisterEvent()
    {
        // Removes exactly the listeners RegisterEvenet added. It is called from OnDestroy before
        // the base cleanup.
        closeButton.onClick.RemoveListener(CloseClick);
        tasButton.onClick.RemoveListener(TasButtonClick);
    }

    //点击叉叉
    private void CloseClick()
    {
        CloseTop();
    }
    
    //点击继续游戏
    private void TasButtonClick()
    {
        // Does the same as CloseClick. Both buttons only close the top pop-up.
        CloseTop();
    }

    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
}
