/*
 * A pop-up that reports the result of an account connect. When the login manager holds a non-empty
 * openid it shows the success title, message and icon; otherwise it shows the failure ones. The
 * continue label is localized in the cached language. Show takes an optional Action as its
 * argument and stores it. Either button first closes the top pop-up and then runs that action.
 * Button listeners are added once during initialization and removed on destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game connect prompt panel.
/// </summary>
public class GameConnectPromptPanel : PopBase
{
    #region 面板基础方法

    // Title
    private Text titleText;

    // Prompt text
    private Text promptText;

    // Continue text
    private Text continueText;

    // prompt icon image
    private Image promptIconImage;
    
    // Close button
    private Button closeButton;

    // Continue button
    private Button continueButton;

    /// <summary>
    /// Replaced on every Show, so it holds the action from the most recent call; null means nothing
    /// runs after the panel closes.
    /// </summary>
    private Action callBack;

    private void Start()
    {
        Initialize();
    }

    #endregion
    
    #region 业务逻辑

    /// <summary>
    /// Init.
    /// </summary>
    public override void Initialize()
    {
        // The guard keeps the lookups and listener registration to a single run; Show calls
        // Initialize too, since Show may come before Start.
        if (!isInit)
        {
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            promptText = transform.Find("BgImage/PromptText").GetComponent<Text>();
            continueText = transform.Find("ContinueButton/GreenImage/ContinueText").GetComponent<Text>();
            promptIconImage = transform.Find("BgImage/PromptIcon").GetComponent<Image>();
            
        closeButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            continueButton = transform.Find("ContinueButton/GreenImage").GetComponent<Button>();
            RegisterEvenet();
            base.Initialize();
        }
    }

    public override void Show(object arg = null)
    {
        Initialize();
        // The argument must be an Action or null; any other type makes this cast throw
        // InvalidCastException before the panel is refreshed.
        callBack = (Action)arg;
        RefrehPanel(arg);
        base.Show(arg);
    }

    private void RefrehPanel(object arg = null)
    {
        // Only the openid decides the outcome: for example "abc" gives texts 120000 and 120002
        // with the Success sprite, while null or "" gives 120001 and 120003 with the Failed
        // sprite.
        if (!string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.openid))
        {
            titleText.text = BaseManager<LanguageManager>.Instance.GetText(120000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
            promptText.text = BaseManager<LanguageManager>.Instance.GetText(120002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
            promptIconImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "Success");
        }
        else
        {
            titleText.text = BaseManager<LanguageManager>.Instance.GetText(120001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
            promptText.text = BaseManager<LanguageManager>.Instance.GetText(120003, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
            promptIconImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "Failed");
        }
        
        continueText.text = BaseManager<LanguageManager>.Instance.GetText(50001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    private void RegisterEvenet()
    {
        closeButton.onClick.AddListener(CloseClick);
        continueButton.onClick.AddListener(ContinueButtonClick);
    }

    private void UnRegisterEvent()
    {
        closeButton.onClick.RemoveListener(CloseClick);
        continueButton.onClick.RemoveListener(ContinueButtonClick);
    }

    #region Button

    private void CloseClick()
    {
        // Both buttons close first and then invoke the callback, so the caller continues the same
        // way whichever button was pressed.
        CloseTop();
        if (callBack != null) callBack();
    }

    private void ContinueButtonClick()
    {
        CloseTop();
        if (callBack != null)
            callBack();
    }

    #endregion

    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
    #endregion
}
