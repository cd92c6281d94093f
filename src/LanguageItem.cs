/*
 * One row of the language list, holding a language value and showing a flag sprite and a label
 * sprite for it.
 */
using UnityEngine;
using UnityEngine.UI;
using static LanguageManager;

public class LanguageItem : MonoBehaviour
{
    public Text LanguageText;
    public Image Flag;
    private Image languageImage;
    public Language language;
    /// <summary>
    /// Finds its child components on each call, so it works before Start, and must run before
    /// language is read. The flag sprite is looked up by the enum's name and the language image by
    /// the label string.
    /// </summary>
    public void setData(Language lang, string label)
    {
        LanguageText = transform.Find("Label").GetComponent<Text>();
        Flag = transform.Find("Background").GetComponent<Image>();
        languageImage = transform.Find("LanguageImage").GetComponent<Image>();
        this.language = lang;
        Flag.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", lang.ToString());
        languageImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", label);
    }
}
