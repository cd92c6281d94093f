/*
 * Runs at startup: applies saved sound settings and starts the login. Once login reports ready, it
 * initializes level, purchase and user data and then chooses the first scene.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GameStart : MonoBehaviour
{
	// Use this for initialization
	void Start () {
        // The saved music and sound switches apply from the first frame.
        SoundPlay.Init();

        // preparedStart is passed as the callback, so everything after login runs only when
        // ServerDataManager invokes it.
        MonoSingleton<ServerDataManager>.Instance.StartLogin(preparedStart, MonoSingleton<DebugConfig>.Instance.LocalMode);
	}

    void preparedStart()
    {
        string uid;
        string deviceId = GameTools.deviceUniqueIdentifier;
        if (string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.uid))
            uid = deviceId;
        else
            uid = BaseManager<LoginManager>.Instance.uid;

        BaseManager<LevelsManager>.Instance.Init();
        ServerDataManager.Start = true;
        
        CommonSingleton<Purchaser>.Instance.InitializePurchaser();

        BaseManager<MUserInfoManager>.Instance.Init();
        bool debugGuide = false;
        // MUserInfoManager.Init runs first so userInfo is loaded before this check. Example: a
        // player at Level 0 or 1 is sent straight into level 1, while Level 2 or above goes to the
        // Home scene.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level <= 1 && !debugGuide)
        {
            BaseManager<LevelsManager>.Instance.loadLevel(1);
            BaseManager<LevelsManager>.Instance.StartLevel(1);

        }
        else
        {
            MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Home, false);

        }

        // The login time is stored as UTC ticks in string form.
        CacheUtil.SaveString("logintime",System.DateTime.UtcNow.Ticks.ToString());
    }
}
