/*
 * Keeps a small set of account values on the device (uid, sk, openid and the chosen language),
 * reached through the MCacheInfoManager singleton. MCacheInfo stores no fields of its own. Every
 * property reads or writes PlayerPrefs directly, so a value saved in an earlier session shows up
 * at once on a new instance.
 */
using UnityEngine;
using LoveGame;

public class MCacheInfoManager:BaseManager<MCacheInfoManager> {
    public MCacheInfo cacheInfo;
    public const string IsPopRateUsPanel = "poprateuspanel";

    public override void Init()
    {
        if (!IsInit)
        {
            // cacheInfo is created here, on the first access of MCacheInfoManager.Instance.
            cacheInfo = new MCacheInfo();
        }
    }
}
namespace LoveGame
{
    public class MCacheInfo
    {
        /// <summary>
        /// These are PlayerPrefs key names. The uid setter ignores null or empty values, so a
        /// stored uid cannot be cleared through it. The sk and openid setters store whatever they
        /// are given.
        /// </summary>
        public static string UidKey = "uid";
        public static string SKKey = "sk";
        public static string OpenidKey = "openid";
        public static string LanguageKey = "language";

        /// <summary>
        /// 获取玩家唯一id
        /// </summary>
        public string uid { get { return PlayerPrefs.GetString(UidKey, string.Empty); } set { if (!string.IsNullOrEmpty(value)) { PlayerPrefs.SetString(UidKey, value); } } }

        /// <summary>
        /// sk标识
        /// </summary>
        public string sk { get { return PlayerPrefs.GetString(SKKey, string.Empty); } set { PlayerPrefs.SetString(SKKey, value); } }

        /// <summary>
        /// Reads as an empty string until something has been stored.
        /// </summary>
        public string openid { get { return PlayerPrefs.GetString(OpenidKey, string.Empty); } set { PlayerPrefs.SetString(OpenidKey, value); } }

        /// <summary>
        /// With nothing stored, Language reads as EN.
        /// </summary>
        public LanguageManager.Language Language { get { return (LanguageManager.Language)PlayerPrefs.GetInt(LanguageKey, (int)LanguageManager.Language.EN); } set { PlayerPrefs.SetInt(LanguageKey, (int)value); } }
    }
}
