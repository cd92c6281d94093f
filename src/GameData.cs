/*
 * Global game values on a CommonSingleton. The initializers are defaults, and the constructor
 * overwrites version, package name, platform and language with the running application's values.
 * Channel, ad level and booster ids are kept as written.
 */
using UnityEngine;

/// <summary>
/// 游戏全局数据
/// </summary>
public class GameData : CommonSingleton<GameData> {
    public string Version = "2.1.0.0";
    public string PackageName = "com.valnelix.loveblast";
    public string Channel = "mirenor";
    public string Language = "English";
    public string Plateform = "unknown";
    public int ShowAdLevel = 30;
    public int[] FrontBoosterId = new int[]{ 100,101,102,103 };
    public int[] InnerBoosterId = new int[]{ 200,201,202,203 };

    public GameData()
    {
        Version = Application.version;
        PackageName = Application.identifier;
        Plateform = Application.platform.ToString();
        Language = Application.systemLanguage.ToString();
    }
}
