/*
 * Keeps the switches for interstitial ads, their rate, the newbie level and free energy in
 * PlayerPrefs. Booleans are stored as the ints 1 and 0 and read as true only for 1. Unset values
 * fall back to ads off, a rate of 3, a newbie level of 7 and energyFree off.
 */
using UnityEngine;
namespace LoveGame
{
    public class MCloudControler
    {
        /// <summary>
        /// Renaming any of these keys drops the values already saved under the old name.
        /// </summary>
        public static string interstitialAdKey="interstitialAdKey";
        public static string interstitialAdRateKey = "interstitialAdRateKey";
        public static string newbieLevelKey = "newbieLevelKey";
        public static string energyFreeKey = "energyFreeKey";

        /// <summary>
        /// 插屏广告开启
        /// </summary>
        public bool interstitialAd { get { return PlayerPrefs.GetInt(interstitialAdKey,0)==1;} set{PlayerPrefs.SetInt(interstitialAdKey,value?1:0);} }


        /// <summary>
        /// 插屏广告频率
        /// </summary>
        public int interstitialAdRate { get { return PlayerPrefs.GetInt(interstitialAdRateKey, 3); } set { PlayerPrefs.SetInt(interstitialAdRateKey, value); } }

        /// <summary>
        /// 新手引导的关卡
        /// </summary>
        public int newbieLevel { get { return PlayerPrefs.GetInt(newbieLevelKey,7); } set { PlayerPrefs.SetInt(newbieLevelKey, value); } }

        /// <summary>
        /// 支持源牛生命
        /// </summary>
        public bool energyFree { get { return PlayerPrefs.GetInt(energyFreeKey, 0) == 1;} set { PlayerPrefs.SetInt(energyFreeKey, value ? 1 : 0); } }
    }
}
