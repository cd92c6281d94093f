/*
 * Debug switches and a version code on a MonoSingleton component; as public fields of a
 * MonoBehaviour they are serialized and can be set per scene in the Inspector.
 */
using UnityEngine;

/// <summary>
/// 调试
/// </summary>
public class DebugConfig : MonoSingleton<DebugConfig> {
    /// <summary>无网络,本地资源</summary>
    public bool LocalMode = false;
    /// <summary>不检查更新</summary>
    public bool NotCheckVer = false;
    /// <summary>是否使用测试环境</summary>
    public bool isTest = false;
    /// <summary>
    /// Only adds a gap in the Inspector before the hide switches.
    /// </summary>
    [Space]
    public bool hideGuide = false;
    public bool hideTreasureMap = false;
    public bool hideTreasureChest = false;
    public bool hideSuperChest = false;
    public bool clearUserInfo = false;
    public bool UNLockBoosters = false;
    /// <summary>显示用户ID和平台账号ID</summary>
    public bool showDebugInfo = false;
    public bool NoAd = false;
    public bool RewardSucess = false;    
    public bool EnergyFree = false;
    public int versionCode = 20;
}
