/*
 * A pop-up that, on its first initialization, finds its connect label and two buttons under fixed
 * child paths and attaches click handlers. Show makes sure initialization has run, sets the label
 * from localized text 30006 in the cached language, then hands over to the base pop-up. The close
 * button closes the top pop-up. Handlers are removed in OnDestroy before the base teardown runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameConnectFacebookPrompt : PopBase
{
    #region 系统方法

    private void Start()
    {
        Initialize();
    }

    #endregion
    
    #region 业务逻辑

    private Text conectText;
    // Close button
    private Button closeButton;
    // Connect Button
    private Button connectButton;

    /// <summary>
    /// Init.
    /// </summary>
    public override void Initialize()
    {
        // The isInit guard makes sure the child lookups and listener registration happen once, so
        // repeated Show calls never add duplicate click handlers.
        if (!isInit)
        {
            conectText = transform.Find("ConnectButton/BlueImage/ConnectText").GetComponent<Text>();
            closeButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            connectButton = transform.Find("ConnectButton/BlueImage").GetComponent<Button>();
            RegisterEvenet();
            base.Initialize();
        }
    }

    public override void Show(object arg = null)
    {
        // Show calls Initialize itself because it can run before Unity calls Start, and
        // RefrehPanel needs conectText to be assigned.
        Initialize();
        RefrehPanel(arg);
        base.Show(arg);
    }

    private void RefrehPanel(object arg = null)
    {
        conectText.text = BaseManager<LanguageManager>.Instance.GetText(30006, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    private void RegisterEvenet()
    {
        closeButton.onClick.AddListener(CloseClick);
        connectButton.onClick.AddListener(ConnectButtonClick);
    }

    private void UnRegisterEvent()
    {
        closeButton.onClick.RemoveListener(CloseClick);
        connectButton.onClick.RemoveListener(ConnectButtonClick);
    }

    #region Button

    private void CloseClick()
    {
        CloseTop();
    }

    private void ConnectButtonClick()
    {
    }

    #endregion

    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
    #endregion
}
