/*
 * Builds the level menu when the scene starts. It plays the looping game music, clears booster
 * event handlers, finds the top bar, bottom bar and booster tip, initializes them and starts the
 * session. It links the booster parts by showing the tip for a selected booster, and it hides the
 * bottom bar on a win. Each level creation rebuilds the top bar.
 */
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.UI;

public class LevelStart : Solsalor.GameCore.MonoBehaviourAwakeAssistant<LevelStart>
{
    public Canvas LevelMenuCanvas;
    public LevelTop levelTop;
    public LevelBottom levelBottom;
    public Transform levelBottomContentTransform;
    public Transform SkipTip;
    Text skipTipText;

    public BoosterTip boosterTip;

    void Start()
    {
        SoundPlay.Play("bg_game", "audio_game", true);

        // The type-wide unsubscribes run before the item and tip subscriptions below, so they
        // cannot remove those new handlers.
        EventManager.Unsubscribe(EventManagerType.BoosterLaunch);
        EventManager.Unsubscribe(EventManagerType.BoosterOver);
        EventManager.Unsubscribe(EventManagerType.BoosterChange);
        EventManager.Unsubscribe(EventManagerType.BoosterSelected);
        EventManager.Unsubscribe(EventManagerType.BoosterCancle);
        EventManager.Subscribe(EventManagerType.GameWin, OnGameWin);

        LevelMenuCanvas = GameObject.Find("LevelMenuCanvas").GetComponent<Canvas>();
        levelTop = GameObject.Find("LevelMenuCanvas/LevelTop").transform.GetComponent<LevelTop>();
        levelBottom = GameObject.Find("LevelMenuCanvas/LevelBottom").transform.GetComponent<LevelBottom>();
        SkipTip = GameObject.Find("LevelMenuCanvas").transform.Find("SkipTip");
        skipTipText = SkipTip.GetComponent<Text>();
        levelBottomContentTransform = GameObject.Find("LevelMenuCanvas/LevelBottom").transform;
        boosterTip = GameObject.Find("LevelMenuCanvas").transform.Find("BoosterTip").GetComponent<BoosterTip>();
        // Subscribed before levelBottom.Init, whose items fire BoosterSelected with their goods
        // id.
        EventManager.Subscribe(EventManagerType.BoosterSelected, BoosterSelected);
        levelBottom.Init();
        boosterTip.Init();
        Project.onLevelCreate.AddListener(OnLevelCreate);
        SessionAssistant.main.Initialize();

        skipTipText.text = BaseManager<LanguageManager>.Instance.GetText(50002, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    void OnLevelCreate()
    {
        Refresh();
    }
    /// <summary>
    /// Clears the top bar and then initializes it again.
    /// </summary>
    public void Refresh()
    {
        levelTop.clear();
        levelTop.Init();
    }


    void OnGameWin(object obj)
    {
        levelBottom.transform.gameObject.SetActive(false);
    }

    private void BoosterSelected(object arg)
    {
        // arg is the goods id fired by BoosterItem.
        boosterTip.show(ConfGoods.Get((int)arg));
    }

    private void OnDestroy()
    {
        EventManager.Unsubscribe(EventManagerType.BoosterLaunch);
        EventManager.Unsubscribe(EventManagerType.BoosterOver);
        EventManager.Unsubscribe(EventManagerType.BoosterChange);
        EventManager.Unsubscribe(EventManagerType.BoosterSelected);
        EventManager.Unsubscribe(EventManagerType.BoosterCancle);
        
        
        EventManager.Unsubscribe(EventManagerType.BoosterSelected, BoosterSelected);
        EventManager.Unsubscribe(EventManagerType.GameWin, OnGameWin);
        Project.onLevelCreate.RemoveListener(OnLevelCreate);
        // Clears the static instance so later LevelStart.main lookups do not reach the destroyed
        // object.
        main = null;
    }
}
