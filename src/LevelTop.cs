/*
 * Runs the in-level top bar: move count, goal counters, a coin counter for the level-clear bonus,
 * and a lobby button. Init must be called first, because it caches the children that every event
 * handler uses. It also subscribes to MoveCountChange, LevelBonus and LevelBonusStep, sets the
 * localized labels, builds the goal counters and draws the current move count. The LevelBonus
 * event swaps the goal counters for a coin counter, which each bonus step then updates. clear,
 * also run on destroy, removes the subscriptions and the goal counters.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Solsalor.GameCore;


public class LevelTop : MonoBehaviour {
    public Text moveCount;
    public Transform bonusTarget;

    private Button labbyBUtton;
    private Transform GoalContainer;
    private Transform LevelBonus;
    private Text BonusCoinCount;
    private Text moveText;
    private Text goalText;
    private HorizontalLayoutGroup horizontalLayout;

    public void Init() {
        moveCount = transform.Find("content/moveCount").GetComponent<Text>();
        moveText = transform.Find("content/MoveText").GetComponent<Text>();
        goalText = transform.Find("content/GoalText").GetComponent<Text>();
        labbyBUtton = transform.Find("content/labbyButton").GetComponent<Button>();
        GoalContainer = transform.Find("content/goals");
        horizontalLayout = GoalContainer.GetComponent<HorizontalLayoutGroup>();
        LevelBonus = transform.Find("content/LevelBonus");
        // bonusTarget is the Coin transform inside LevelBonus.
        bonusTarget = LevelBonus.Find("Coin");

        labbyBUtton.onClick.AddListener(GotoLabby);
        EventManager.Subscribe(EventManagerType.MoveCountChange, MoveCountChange);
        EventManager.Subscribe(EventManagerType.LevelBonus, showLevelBonus);
        EventManager.Subscribe(EventManagerType.LevelBonusStep, bonusStep);

        moveText.text = BaseManager<LanguageManager>.Instance.GetText(LanguageCode.Tittle_40004, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        goalText.text = BaseManager<LanguageManager>.Instance.GetText(LanguageCode.Tittle_40005, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        GenerateGoals();
        MoveCountChange(null);
    }

    public void GenerateGoals() {
        // Counters from any earlier call are destroyed before new ones are built.
        Utils.ForEach(Utils.AllChild(GoalContainer, false), x => Destroy(x.gameObject));
        var targetCounters = new List<TargetCounter>();
        foreach (var goal in SessionInfo.current.GetGoals()) {
            // Each goal supplies its counters and subscribes each one for updates.
            // ForceUpdateCounters then fills them with the current session values.
            var counters = goal.GetCurrentCounters(SessionInfo.current, true);
            foreach (var tc in counters)
                goal.SubsribeToUpdate(tc);
            targetCounters.AddRange(counters);
            goal.ForceUpdateCounters();
        }
        foreach (var tc in targetCounters) {
            // Passing false keeps the counters' local layout values rather than their world
            // positions.
            tc.transform.SetParent(GoalContainer, false);
        }
        // Counted from the new counters: the old ones are destroyed only at the end of the frame.
        if (targetCounters.Count == 2) {
            // Two counters get a spacing of 30 and three get 20. Any other count, such as 1 or 4,
            // gets 0.
            horizontalLayout.spacing = 30;
        } else if (targetCounters.Count == 3) {
            horizontalLayout.spacing = 20;
        } else {
            horizontalLayout.spacing = 0;
        }
    }

    public void showLevelBonus(object arg) {
        ClearGoals();
        LevelBonus.transform.gameObject.SetActive(true);
        // The Count text is looked up here, so bonusStep works only after showLevelBonus has run
        // at least once.
        BonusCoinCount = LevelBonus.Find("Count").GetComponent<Text>();
        BonusCoinCount.text = BaseManager<LevelHelper>.Instance.LevelClearReward.ToString();
    }

    private void bonusStep(object arg) {
        BonusCoinCount.text = BaseManager<LevelHelper>.Instance.LevelClearReward.ToString();
    }
    private void GotoLabby() {
        // The quit popup opens only while the level is still in play: the mode is not Bonus,
        // YouWin or YouLose, and the targets are not complete. Otherwise a click does nothing.
        if (SessionInfo.current.rule.GetMode() != PlayingMode.Bonus && SessionInfo.current.rule.GetMode() != PlayingMode.YouWin && SessionInfo.current.rule.GetMode() != PlayingMode.YouLose && !SessionInfo.current.IsCompleteTarget())
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameQuitPanel, "publicpanel", null);
        }
    }

    private void MoveCountChange(object arg) {
        // The null check lets this run safely when moveCount was never found.
        if (moveCount != null) {
            moveCount.text = SessionInfo.current.GetMovesCount().ToString();
        }
    }

    public void clear() {
        EventManager.Unsubscribe(EventManagerType.MoveCountChange, MoveCountChange);
        EventManager.Unsubscribe(EventManagerType.LevelBonus);
        EventManager.Unsubscribe(EventManagerType.LevelBonusStep, bonusStep);
        if (labbyBUtton != null) {
            labbyBUtton.onClick.RemoveAllListeners();
        }
        ClearGoals();
    }
    private void ClearGoals() {
        // Nothing is destroyed when the container was never cached or is already empty.
        if (GoalContainer != null && GoalContainer.childCount > 0) {
            Utils.ForEach(Utils.AllChild(GoalContainer, false), x => Destroy(x.gameObject));
        }
    }
    private void OnDestroy() {
        clear();
    }
}
