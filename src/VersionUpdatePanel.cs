/*
 * Popup that offers an app update. Show takes a VersionUpdate.UpdateInfo argument. It stores the
 * app address, hides the close button for forced updates, wires both buttons and fills in the
 * texts. The language comes from the cached setting, or from the device's system language when
 * none is cached; an unlisted system language gets the English text. The update button opens the
 * stored address through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VersionUpdatePanel : PopBase
{
    public Button buttonUpdate;
    public Text textTitle;
    public Text textDes;
    public Text buttonText;
    string appUrl;
    private Action Callback;

    VersionUpdate.UpdateInfo updateInfo;

    public void Awake()
    {

    }
    public override void Show(object arg = null)
    {
        base.Show(arg);
        // The argument must be an UpdateInfo; any other type makes the cast throw
        // InvalidCastException.
        updateInfo = (VersionUpdate.UpdateInfo)arg;
        appUrl = updateInfo.appUrl;
        // Only the FORCE_UPDATE code hides the close button, leaving the update button as the one
        // way out; any other code keeps it visible.
        CloseButton.gameObject.SetActive(updateInfo.code != (int)VersionUpdate.UpdateCode.FORCE_UPDATE);
        buttonUpdate.onClick.AddListener(OnClickUpdate);
        CloseButton.onClick.AddListener(CloseTop);
        SetLanguage();
    }
    void SetLanguage()
    {
        // A cached language other than NONE takes priority. If that cached language has no case
        // here, the texts are left unchanged.
        if (BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language != LanguageManager.Language.NONE)
        {
            switch (BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language)
            {
                case LanguageManager.Language.ZH:
                    textTitle.text = "新版本";
                    textDes.text = "更新游戏玩新关卡!";
                    buttonText.text = "更新";
                    break;
                case LanguageManager.Language.EN:
                    textTitle.text = "New Version";
                    textDes.text = "Update your game to play new levels";
                    buttonText.text = "Update";
                    break;
                case LanguageManager.Language.PT:
                    textTitle.text = "Novo conteúdo";
                    textDes.text = "Atualize seu jogo para jogar novo conteúdo";
                    buttonText.text = "Atualizar";
                    break;
                case LanguageManager.Language.TR:
                    textTitle.text = "Yeni içerik";
                    textDes.text = "Yeni içerik için oyunu güncelleyin";
                    buttonText.text = "Güncelle";
                    break;
                default:
                    break;
            }
        }
        else
        {
            // With no cached choice, the device language picks the strings, e.g. Turkish devices
            // get the Turkish texts and unlisted languages get English.
            switch (Application.systemLanguage)
            {
                //中文
                case SystemLanguage.ChineseSimplified:
                    textTitle.text = "新版本";
                    textDes.text = "更新游戏玩新关卡!";
                    buttonText.text = "更新";
                    break;
                //英文
                case SystemLanguage.English:
                    textTitle.text = "New Version";
                    textDes.text = "Update your game to play new levels";
                    buttonText.text = "Update";
                    break;
                //葡萄牙文
                case SystemLanguage.Portuguese:
                    textTitle.text = "Novo conteúdo";
                    textDes.text = "Atualize seu jogo para jogar novo conteúdo";
                    buttonText.text = "Atualizar";
                    break;
                //土耳其文
                case SystemLanguage.Turkish:
                    textTitle.text = "Yeni içerik";
                    textDes.text = "Yeni içerik için oyunu güncelleyin";
                    buttonText.text = "Güncelle";
                    break;
                default:
                    textTitle.text = "New Version";
                    textDes.text = "Update your game to play new levels";
                    buttonText.text = "Update";
                    break;
            }
        }
    }


    void OnClickUpdate()
    {
        // A null or empty address from the update info is replaced by a fixed fallback address
        // before opening.
        if (string.IsNullOrEmpty(appUrl))
        {
            appUrl = "https://www.baidu.com";
        }
        Debug.Log("version update  update-----------------------------");
        Application.OpenURL(appUrl);
    }

    /// <summary>
    /// Removes the handlers that Show added to the update and close buttons.
    /// </summary>
    private void OnDestroy()
    {
        buttonUpdate.onClick.RemoveListener(OnClickUpdate);
        CloseButton.onClick.RemoveListener(CloseTop);
    }
}
