/*
 * Drives the settings popup. Initialize finds every child widget by its hierarchy path, wires the
 * toggle and button handlers and sizes the board, all under the isInit guard. Show calls
 * Initialize again and then refills the localized labels, the UID line and the Facebook button
 * visibility. The music and sound toggles are inverted against SoundPlay, so a toggle that is on
 * means that channel is muted. Every visibility change ends in SetBaseBoardSize, which rebuilds
 * the button container's layout and sets the board height to fit it. OnDestroy removes the same
 * listeners RegisterEvent added.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using Assets.Game.Scripts.DataManager.Table;
using System.Collections.Generic;

/// <summary>
/// 设置面板
/// </summary>
public class GameSettingPanel : PopBase
{
    /// <summary>
    /// Resized by SetBaseBoardSize; buttonContainerRect is the laid-out content whose rebuilt
    /// height sets that size.
    /// </summary>
    private RectTransform baseBoardRect;
    private RectTransform buttonContainerRect;

    #region UI描述性文字

    private Text titleText;
    private Text languageText;
    private Text inviteText;
    private Text loginText;
    private Text logOutText;
    private Text uidText;

    #endregion

    #region UI控件

    /// <summary>
    /// A toggle that is on stands for that channel being muted. Initialize sets isOn to the
    /// negation of SoundPlay's state, and the change handlers pass !isOn back, so the two stay
    /// consistent in inverted form.
    /// </summary>
    private Toggle musicToggle;
    private Toggle soundToggle;

    private Button LanguageButton;

    private Button FBButton;

    private Button fbLogoutButton;

    private Button inviteButton;

    private GameObject fbLoginButtonGO;

    private GameObject fbLogoutButtonGO;
    private GameObject inviteButtonGO;
    #endregion

    private void Start()
    {
        Initialize();
        
    }
    #region 初始化与资源释放

    /// <summary>
    /// Both Start and Show call this. The isInit check keeps the Find lookups and AddListener calls
    /// to the first pass; a second RegisterEvent would attach each handler again, and one click
    /// would then run it twice. Every path is relative to this panel, so a renamed child makes Find
    /// return null and the GetComponent after it throw.
    /// </summary>
    public override void Initialize()
    {
        if (!isInit)
        {
            titleText = transform.Find("BaseBoard/SettingText").GetComponent<Text>();

            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();

            LanguageButton = transform.Find("BaseBoard/Container/LanguageButton/GreenImage").GetComponent<Button>();

            FBButton = transform.Find("BaseBoard/Container/FacebookButton/BlueImage").GetComponent<Button>();

            fbLogoutButton = transform.Find("BaseBoard/Container/FacebookOutButton/BlueImage").GetComponent<Button>();

            inviteButton = transform.Find("BaseBoard/Container/InviteButton/GreenImage").GetComponent<Button>();

            fbLoginButtonGO = transform.Find("BaseBoard/Container/FacebookButton").gameObject;

            fbLogoutButtonGO = transform.Find("BaseBoard/Container/FacebookOutButton").gameObject;
            inviteButtonGO = transform.Find("BaseBoard/Container/InviteButton").gameObject;

            languageText = transform.Find("BaseBoard/Container/LanguageButton/GreenImage/LanguageText").GetComponent<Text>();

            inviteText = transform.Find("BaseBoard/Container/InviteButton/GreenImage/InviteText").GetComponent<Text>();

            loginText = transform.Find("BaseBoard/Container/FacebookButton/BlueImage/LanguageText").GetComponent<Text>();

            logOutText = transform.Find("BaseBoard/Container/FacebookOutButton/BlueImage/LanguageText").GetComponent<Text>();

            baseBoardRect = transform.Find("BaseBoard").GetComponent<RectTransform>();
            buttonContainerRect = transform.Find("BaseBoard/Container").GetComponent<RectTransform>();

            soundToggle = transform.Find("BaseBoard/Container/MusicContainer/Voice/VoiceToggle").GetComponent<Toggle>();

            musicToggle = transform.Find("BaseBoard/Container/MusicContainer/Music/MusicToggle").GetComponent<Toggle>();

            uidText = transform.Find("BaseBoard/Container/UserUID/UidText").GetComponent<Text>();

            // Set before RegisterEvent, so these first assignments reach no listener and do not
            // write the same values back into SoundPlay.
            musicToggle.isOn = !SoundPlay.isMusicOn();
            soundToggle.isOn = !SoundPlay.isSoundOn();

            RegisterEvent();
            // Sizes the board once so it fits before the first Show; SetFBState sizes it again
            // after it changes which buttons are active.
            SetBaseBoardSize();
            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        musicToggle.onValueChanged.AddListener(MusicToggleEvent);
        soundToggle.onValueChanged.AddListener(VoiceToggleEvent);
        CloseButton.onClick.AddListener(CloseButtonClick);

        LanguageButton.onClick.AddListener(showLanguagePanel);

        FBButton.onClick.AddListener(FBLogin);

        fbLogoutButton.onClick.AddListener(FBLogoutClick);

        inviteButton.onClick.AddListener(InviteButtonClick);
    }

    /// <summary>
    /// Removes the same seven handlers RegisterEvent adds; it is called only from OnDestroy.
    /// </summary>
    private void UnRegisterEvent()
    {

        musicToggle.onValueChanged.RemoveListener(MusicToggleEvent);
        soundToggle.onValueChanged.RemoveListener(VoiceToggleEvent);
        CloseButton.onClick.RemoveListener(CloseButtonClick);

        LanguageButton.onClick.RemoveListener(showLanguagePanel);

        FBButton.onClick.RemoveListener(FBLogin);

        fbLogoutButton.onClick.RemoveListener(FBLogoutClick);

        inviteButton.onClick.RemoveListener(InviteButtonClick);

    }
    #endregion


    #region 逻辑方法
    /// <summary>
    /// Initialize must run before RefreshPanel, because the Text fields RefreshPanel writes stay
    /// null until the lookups are done; base.Show runs last, once the content is filled.
    /// </summary>
    public override void Show(object arg = null)
    {
        ShowAnimation();
        Initialize();
        RefreshPanel();
        base.Show(arg);
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    private void RefreshPanel()
    {
        // Each label is fetched by a numeric text id in the language cached in MCacheInfoManager,
        // so reopening the panel after a language change shows the new strings.
        titleText.text = BaseManager<LanguageManager>.Instance.GetText(30000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        languageText.text = BaseManager<LanguageManager>.Instance.GetText(30001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        inviteText.text = BaseManager<LanguageManager>.Instance.GetText(30003, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        logOutText.text = BaseManager<LanguageManager>.Instance.GetText(30002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        loginText.text = BaseManager<LanguageManager>.Instance.GetText(30006, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // The uid is appended after a fixed prefix; for example, uid 12345 gives "UID:12345".
        uidText.text = "UID:" + BaseManager<LoginManager>.Instance.uid;
        SetFBState();
    }

    private void SetFBState()
    {
        // An openid counts as logged in only when it has at least two characters; a null, empty or
        // one-character id takes the logged-out branch.
        if (!string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.openid) && BaseManager<LoginManager>.Instance.openid.Length > 1)
        {
            fbLoginButtonGO.SetActive(false);
            fbLogoutButtonGO.SetActive(true);
            inviteButtonGO.SetActive(true);
        }
        else
        {
            fbLoginButtonGO.SetActive(true);
            fbLogoutButtonGO.SetActive(false);
            inviteButtonGO.SetActive(false);
        }
        //fb code 已废弃
        fbLoginButtonGO.SetActive(false);
        fbLogoutButtonGO.SetActive(false);
        inviteButtonGO.SetActive(false);


        // Runs after the SetActive calls, so the rebuilt layout measures only the buttons now
        // active; by this point the lines above have hidden all three Facebook buttons whichever
        // branch ran.
        SetBaseBoardSize();
    }

    private void MusicToggleEvent(bool isOn)
    {
       
        // The toggle is on when the channel is muted, so the value is inverted before it reaches
        // SoundPlay: isOn true turns music off.
        SoundPlay.SetMusic(!isOn);
    }

    private void VoiceToggleEvent(bool isOn)
    {
        
        SoundPlay.SetSound(!isOn);
    }

    private void showLanguagePanel()
    {
        UiManager.Instance.Pop(Pop.GameLanguagePanel, "publicpanel");
    }
    #endregion


    #region 按钮响应事件

    private void CloseButtonClick()
    {
        CloseTop();
    }
    #endregion
    /// <summary>
    /// Keeps the board's current width and sets its height to the container's laid-out height plus
    /// 160 for the title area plus 40. For example, a container 520 tall gives a board 720 tall.
    /// </summary>
    private void SetBaseBoardSize()
    {


        // 用来随时获取并重建RectTransform
        var boardRect = baseBoardRect.transform as RectTransform;

        var width = boardRect.sizeDelta.x;

        // Forces the container's layout to recalculate now, so the sizeDelta read below reflects
        // children shown or hidden this frame rather than the value from the last layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(buttonContainerRect);

        var containHeight = buttonContainerRect.sizeDelta.y;

        var titleHeight = 160;

        var height = containHeight + titleHeight + 40;


        baseBoardRect.sizeDelta = new Vector2(width, height);
    }


    void FBLogin()
    {
        // The connect-click analytics event, tagged with the player's level, is sent only when no
        // openid is stored; with an openid present the click does nothing.
        if (string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.openid))
        {
         
            Dictionary<string, int> eventParams = new Dictionary<string, int>();
            eventParams["level"] = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
            BlastAnalytics.Analytics(BlastAnalytics.FBConnectClick, eventParams);
        }
    }



    private void FBLogoutClick()
    {
        // Deletes every PlayerPrefs key, not only login data, and then reloads the Start scene.
        PlayerPrefs.DeleteAll();
        GameBase.Instance.SwitchScene(GameBase.Scenes.Start, true);
    }

   

    private void InviteButtonClick()
    {
    }

    /// <summary>
    /// On success with a positive reward, it closes this popup and opens the connect prompt with an
    /// action that flies and credits the coins. Success without a reward reloads the Start scene.
    /// Failure refreshes the buttons, closes this popup and opens the same prompt with false.
    /// </summary>
    private void LoginSucess(bool sucess, int reward)
    {
        if (sucess)
        {
            SetFBState();
            uidText.text = "UID:" + BaseManager<LoginManager>.Instance.uid;
            if (reward > 0)
            {
                CloseTop();

                // Runs only when the prompt panel invokes it, so the coin animation and AddCoin
                // wait on that panel rather than happening at login.
                Action ac = () =>
                {
                    FlyCoin(reward);
                    BaseManager<MUserInfoManager>.Instance.AddCoin(reward);
                };
                UiManager.Instance.Pop(Pop.GameConnectPromptPanel, "publicpanel", ac);

            }
            else
            {
                GameBase.Instance.SwitchScene(GameBase.Scenes.Start, true);
            }
        }
        else
        {
            SetFBState();
            CloseTop();
            UiManager.Instance.Pop(Pop.GameConnectPromptPanel, "publicpanel", false);
        }
    }

    private void FlyCoin(int reward)
    {
        // Spawns the coin effect under the home scene's main panel with the reward as "X" plus the
        // amount, tweens it to the coin counter's world position over one second, then hides and
        // destroys it in the sequence's final callback.
        GameObject coin = GameObject.Instantiate(PrefabsManager.Instance.GetPrefab("uieffect", "FlyCoin"));
        coin.transform.Find("Text").GetComponent<Text>().text = "X" + reward;
        // SetParent keeps the world position here, so the next three lines reset the local
        // transform to place the coin at the panel's origin with unit scale and no rotation.
        coin.transform.SetParent(HomeScene.Instance.mainPanel.transform);
        coin.transform.localPosition = Vector3.zero;
        coin.transform.localScale = Vector3.one;
        coin.transform.localRotation = Quaternion.identity;
        Sequence seq = DOTween.Sequence();

        seq.Append(coin.transform.DOMove(HomeScene.Instance.mainPanel.coinTrans.position, 1f));
        seq.AppendCallback(() =>
        {


            coin.SetActive(false);
            Destroy(coin);
        });


    }
    /// <summary>
    /// Removes the handlers before the base cleanup runs.
    /// </summary>
    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }

}
