/*
 * Resolves localized text and text images for a chosen language. The current language lives in
 * MCacheInfoManager's cacheInfo: the getter re-reads it on every access and maps NONE to EN, and
 * the setter writes through to it. GetText picks the column of the ConfLanguage row that matches
 * the language. GetTxtImage builds a sprite name from the image name plus the language and falls
 * back to the English sprite.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using Assets.Game.Scripts.DataManager;
using UnityEngine;

public class LanguageManager : BaseManager<LanguageManager>
{
    /// <summary>
    /// Maps each selectable language to a label text key; NONE has no entry.
    /// </summary>
    public Dictionary<Language, string> LanguageLabel = new Dictionary<Language, string>() 
    { 
        { Language.EN, "language_english" }, { Language.ZH, "language_china" }, { Language.PT, "language_baxi" }, { Language.TR, "language_tuerqi" }, { Language.FZH, "language_fantizhongwen" }, { Language.INDIA,"language_india"  }, { Language.RUSSIAN, "language_russian" }, { Language.SPAIN, "language_spain" }, { Language.VIETNAM, "language_vietnam"}, { Language.MALAYSIA ,"language_malaysia" } 
    };
    public static string ImageTxtBundle = "bitmaptxt";
    
    public enum Language
    {
        /// <summary>
        /// The config column names do not follow the enum names, for example MALAYSIA reads conf.IN
        /// and INDIA reads conf.ID.
        /// </summary>
        NONE = 1, ZH = 2, EN = 3, PT =4,TR = 5,FZH =6,INDIA=7,RUSSIAN=8,SPAIN=9,VIETNAM=10, MALAYSIA=11
    }

    private  Language curLanguage = Language.NONE;
    public Language CurLanguage
    {
        get
        {
            // Read again on every get, so a language written straight into the cache takes effect
            // here; the field serves only as a local copy.
            curLanguage = BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language;
            if (curLanguage == Language.NONE)
            {
                curLanguage = Language.EN;
            }
            return curLanguage;
        }
        set
        {
            curLanguage = value;
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language = curLanguage;
        }
    }
    public string GetText(int sn,Language language)
    {
        ConfLanguage conf = ConfLanguage.Get(sn);
        if (conf==null)
        {
            Debug.LogError("no txt: " + sn);
            // After logging, an unknown id returns null.
            return null;
        }
        switch (language)
        {
            case Language.ZH:
                return conf.CH;
            case Language.EN:
                return conf.EN;
            case Language.PT:
                return conf.PT;
            case Language.TR:
                return conf.TR;
            case Language.FZH:
                return conf.TC;
            case Language.INDIA:
                return conf.ID;
            case Language.MALAYSIA:
                return conf.IN;
            case Language.RUSSIAN:
                return conf.PY;
            case Language.SPAIN:
                return conf.SP;
            case Language.VIETNAM:
                return conf.VN;
            // NONE and any value not listed fall back to English.
            default:return conf.EN;
        }
    }

    public Sprite GetTxtImage( int sn, Language language)
    {
        ConfImageLanguage conf = ConfImageLanguage.Get(sn);
        // The enum name becomes the suffix, so an imageName of "title" with Language.PT gives
        // "title_PT".
        string spritePath = conf.imageName + "_" + language.ToString();
        var image = PrefabsManager.Instance.GetSprite(ImageTxtBundle, spritePath);
        if (image==null)
        {
            Debug.LogError("image txt "+spritePath + " is not exist");
            // Falls back to the EN variant; if that is missing too, null is returned.
            image = PrefabsManager.Instance.GetSprite(ImageTxtBundle, conf.imageName + "_" + Language.EN.ToString());
        }
        return image;
    }
}
