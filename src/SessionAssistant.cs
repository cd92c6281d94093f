using System.Collections;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// Runs the level: builds it, shows its goals, takes the moves and boosters, lets the board
/// settle after each, and ends it in a win (bonus, level up, win panel) or on the fail panel.
/// </summary>
public class SessionAssistant : MonoBehaviourAssistant<SessionAssistant>
{
    /// <summary>
    /// Seconds the all-goals banner stays up.
    /// </summary>
    const float goalCompleteTime = 1.5f;
    /// <summary>
    /// Seconds between two steps of the bonus count.
    /// </summary>
    const float bonusStepTime = 0.1f;

    int retryCount;
    bool winRunning;

    /// <summary>
    /// Builds the selected level and starts it (LevelStart calls it once its UI is found).
    /// </summary>
    public void Initialize()
    {
        SessionInfo.current = new SessionInfo(LevelDesign.selected);
        FieldAssistant.main.CreateField(LevelDesign.selected);
        Project.onLevelCreate.Invoke();
        MonoSingleton<UiManager>.Instance.StartCoroutine(MonoSingleton<UiManager>.Instance.HideLoadingTip());
        StartCoroutine(LevelStart());
    }

    IEnumerator LevelStart()
    {
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameTargetPanel, "publicpanel");
        while (!GameTargetPanel.Over)
        {
            yield return null;
        }
        EventManager.Fire(EventManagerType.PopShowTargetViewClose);
        SessionInfo.current.rule.GenerateBoosters(false);
        yield return StartCoroutine(Settle());
        FieldAssistant.main.ShuffleIfStuck(SessionInfo.current.rule);
        // The level's guide, if it has one, once the board is ready.
        MonoSingleton<GuideManager>.Instance.ShowGuide(GuideType.InGame, SessionInfo.current.design.number);
        SessionInfo.current.rule.SetMode(PlayingMode.Wait);
    }

    void Update()
    {
        SessionInfo session = SessionInfo.current;
        if (session != null && !BoosterRunning() && session.mBooster.Count > 0 && session.rule.GetMode() == PlayingMode.Wait)
        {
            session.rule.SetMode(PlayingMode.Playing);
            StartCoroutine(BoosterMove(session.mBooster[0]));
        }
        // Bonus set from outside the win (the debug quick pass) runs the win sequence.
        if (session != null && !winRunning && session.rule.GetMode() == PlayingMode.Bonus)
        {
            StartCoroutine(Win());
        }
    }

    /// <summary>
    /// A tap on a slot: a bomb or a group of two or more takes a move and is destroyed (true); a
    /// lone chip or an obstacle costs nothing (false).
    /// </summary>
    public bool Tap(Slot slot)
    {
        LevelRule rule = SessionInfo.current.rule;
        if (slot.freeChip is IBomb)
        {
            StartCoroutine(BombMove(slot.chip));
            return true;
        }
        List<Slot> group = rule.FindGroup(slot);
        if (group.Count >= LevelRule.minGroup)
        {
            // A big group merges into a bomb, which takes the tapped chip's place.
            IChip bomb = rule.GetGroupBomb(group.Count);
            ItemColor color = slot.color;
            if (bomb)
            {
                group.ForEach(s => s.chip.combinating = true);
            }
            StartCoroutine(MatchMove(group));
            if (bomb)
            {
                FieldAssistant.main.Add(bomb, slot, color);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// A tapped bomb takes a move: beside another bomb the two mix, else it goes off.
    /// </summary>
    IEnumerator BombMove(IChip bomb)
    {
        BeginMove();
        IChip partner = SessionInfo.current.rule.GetMixPartner(bomb.slot);
        if (partner)
        {
            yield return StartCoroutine(Mix(bomb, partner));
        }
        else
        {
            ((IBomb)bomb).Explode();
        }
        yield return StartCoroutine(EndMove());
    }

    /// <summary>
    /// The mix's own effect, then the two bombs go quietly.
    /// </summary>
    IEnumerator Mix(IChip clicked, IChip partner)
    {
        IChipMix mix = SessionInfo.current.rule.CreateMix(clicked, partner);
        mix.Initialize();
        mix.Prepare(partner, clicked, new List<Slot> { clicked.slot, partner.slot }, clicked);
        clicked.combinating = partner.combinating = true;
        mix.mixSound();
        yield return mix.StartCoroutine(mix.MixAnimation());
        yield return mix.StartCoroutine(mix.Destroying());
        foreach (IChip bomb in new[] { clicked, partner })
        {
            if (bomb && !bomb.destroying && bomb.slot)
            {
                bomb.slot.HitAndScore(HitReason.BombExplosion, mix);
            }
        }
        mix.Kill();
    }

    IEnumerator MatchMove(List<Slot> group)
    {
        BeginMove();
        foreach (Slot slot in group)
        {
            slot.HitAndScore(HitReason.Matching);
        }
        yield return StartCoroutine(EndMove());
    }

    /// <summary>
    /// A move takes one from the count; no slime or ice is crushed in it yet.
    /// </summary>
    void BeginMove()
    {
        SessionInfo.current.rule.SetMode(PlayingMode.Playing);
        SessionInfo.current.BurnMove();
        Slime.crushed = Ice.crushed = false;
    }

    /// <summary>
    /// The board settles, the move's reactions run, then the end check.
    /// </summary>
    IEnumerator EndMove()
    {
        yield return StartCoroutine(Settle());
        yield return StartCoroutine(Reactions());
        yield return StartCoroutine(AfterMove());
    }

    /// <summary>
    /// The move's reactions, each suitable one once the board has settled: after Gravity the board
    /// settles again, after GravityAndRepeate it settles and the reaction runs again, Complete ends it.
    /// </summary>
    IEnumerator Reactions()
    {
        foreach (Reaction reaction in Reaction.GetReactions())
        {
            bool again = (reaction.GetReactionType() & ReactionType.Move) != 0 && reaction.IsSuitable();
            while (again)
            {
                again = false;
                IEnumerator logic = reaction.React();
                while (logic.MoveNext())
                {
                    if (!(logic.Current is ReactionResult))
                    {
                        yield return logic.Current;
                        continue;
                    }
                    ReactionResult result = (ReactionResult)logic.Current;
                    if (result == ReactionResult.Complete)
                    {
                        break;
                    }
                    yield return StartCoroutine(Settle());
                    if (result == ReactionResult.GravityAndRepeate)
                    {
                        again = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs a live copy of the booster prefab; gravity and the end check follow.
    /// </summary>
    IEnumerator BoosterMove(IBooster prefab)
    {
        // A single-use booster acts at once: the bar and the tip let go of it.
        if (prefab is ISingleUseBooster)
        {
            EventManager.Fire(EventManagerType.BoosterLaunch);
        }
        yield return StartCoroutine(RunBoosterLogic(prefab));
        SessionInfo.current.mBooster.Clear();
        EventManager.Fire(EventManagerType.BoosterOver);
        yield return StartCoroutine(Settle());
        yield return StartCoroutine(AfterMove());
    }

    public void RunBooster(IBooster prefab)
    {
        StartCoroutine(RunBoosterLogic(prefab));
    }

    IEnumerator RunBoosterLogic(IBooster prefab)
    {
        IBooster booster = Content.Emit(prefab);
        booster.Initialize();
        BoosterAssistant.main.Begin(booster);
        yield return StartCoroutine(booster.Logic());
        booster.Kill();
    }

    /// <summary>
    /// A booster's logic is running (several may, from the start or the ad).
    /// </summary>
    static bool BoosterRunning()
    {
        return ILiveContent.GetAll<IBooster>().Count > 0;
    }

    /// <summary>
    /// Waits until nothing is destroying and nothing falls any more.
    /// </summary>
    IEnumerator Settle()
    {
        while (true)
        {
            if (FieldAssistant.main.GravityStep())
            {
                yield return new WaitForSeconds(FieldAssistant.fallTime);
            }
            else if (FieldAssistant.main.CollectIngredients() || ILiveContent.GetAll<ISlotContent>(c => c.destroying).Count > 0 || BoosterRunning())
            {
                yield return null;
            }
            else
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Goals complete: the win. Out of moves: the fail panel. Else the next move, on a board that has one.
    /// </summary>
    IEnumerator AfterMove()
    {
        SessionInfo session = SessionInfo.current;
        if (session.IsCompleteTarget())
        {
            yield return StartCoroutine(Win());
        }
        else if (session.GetMovesCount() <= 0)
        {
            yield return StartCoroutine(OutOfMoves());
        }
        else
        {
            FieldAssistant.main.ShuffleIfStuck(session.rule);
            session.rule.SetMode(PlayingMode.Wait);
        }
    }

    /// <summary>
    /// The banner, then the bonus: the win reward plus the move reward for each move left; then the
    /// level goes up and the win panel opens.
    /// </summary>
    IEnumerator Win()
    {
        SessionInfo session = SessionInfo.current;
        UiManager ui = MonoSingleton<UiManager>.Instance;
        winRunning = true;
        session.rule.SetMode(PlayingMode.Bonus);
        ui.Pop(Pop.AllGoalCompletePanel, "publicpanel");
        yield return new WaitForSeconds(goalCompleteTime);
        ui.CloseTop();
        LevelHelper helper = BaseManager<LevelHelper>.Instance;
        helper.LevelClearReward = ConfGame.Get(0).win_reward;
        EventManager.Fire(EventManagerType.LevelBonus);
        while (session.GetMovesCount() > 0)
        {
            session.BurnMove();
            helper.LevelClearReward += ConfGame.Get(0).move_reward;
            EventManager.Fire(EventManagerType.LevelBonusStep);
            yield return new WaitForSeconds(bonusStepTime);
        }
        session.rule.SetMode(PlayingMode.YouWin);
        BaseManager<MUserInfoManager>.Instance.AddLevel(1);
        // The won level's shovel, shown in the win panel under the same condition.
        if (!MonoSingleton<DebugConfig>.Instance.hideTreasureMap && BaseManager<MUserInfoManager>.Instance.userInfo.Level > 11)
        {
            BaseManager<MUserInfoManager>.Instance.userInfo.Shovel++;
        }
        EventManager.Fire(EventManagerType.GameWin);
        ui.Pop(Pop.GameWinPanel, "publicpanel");
    }

    /// <summary>
    /// The fail panel offers more moves: bought, its booster runs and play goes on; refused, the
    /// level is lost, a life goes and the retry popup opens.
    /// </summary>
    IEnumerator OutOfMoves()
    {
        SessionInfo session = SessionInfo.current;
        session.selectMoveBoosterResult = SessionInfo.SelectMoveBooster.None;
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameFailPanel, "publicpanel", retryCount);
        while (session.selectMoveBoosterResult == SessionInfo.SelectMoveBooster.None)
        {
            yield return null;
        }
        if (session.selectMoveBoosterResult == SessionInfo.SelectMoveBooster.Use)
        {
            retryCount++;
            session.rule.SetMode(PlayingMode.Wait);
        }
        else
        {
            session.rule.SetMode(PlayingMode.YouLose);
            BaseManager<MLifeManager>.Instance.ConsumeLife(1);
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameStartPanel, "publicpanel", GameStartPanel.GameStartType.Retry);
        }
    }
}
