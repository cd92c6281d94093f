/*
 * Sets the loading label once in Start from the cached language setting. EN, PT, ZH and TR each
 * have their own text, and every other language gets the English text.
 */
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTip : MonoBehaviour {
    [SerializeField]
    private Image imageLogo;
    [SerializeField]
    private Text textVersion;

    [SerializeField]
    private Text loadingText;

    void Start() {
        string str = "Loading...";
        // The language is read only once here, so changing it later does not update this label.
        switch (BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language) {
            case LanguageManager.Language.EN:
                str = "Loading…";
                break;
            case LanguageManager.Language.PT:
                str = "Carregando…";
                break;
            case LanguageManager.Language.ZH:
                str = "加载中…";
                break;
            case LanguageManager.Language.TR:
                str = "Yükleniyor…";
                break;
            default:
                str = "Loading…";
                break;
        }
        loadingText.text = str;
    }
}
