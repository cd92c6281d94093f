using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;

/// <summary>
/// A level goal and the counters that show what is left of it.
/// </summary>
public abstract class ILevelGoal
{
    public LevelGoalInfo info;
    List<TargetCounter> counters = new List<TargetCounter>();

    /// <summary>
    /// The goal of a level's goal info; every goal name is a collection of some content.
    /// </summary>
    public static ILevelGoal Create(LevelGoalInfo info)
    {
        return new CollectionGoal(info);
    }

    public abstract bool IsComplete();

    /// <summary>
    /// What is left to do.
    /// </summary>
    public abstract int GetRemaining();

    /// <summary>
    /// One new counter for this goal, with the goal's icon.
    /// </summary>
    public List<TargetCounter> GetCurrentCounters(SessionInfo session, bool create)
    {
        GameObject go = Object.Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "TargetCounter"));
        go.name = "TargetCounter";
        TargetCounter counter = go.GetComponent<TargetCounter>();
        counter.SetIcon(CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", ConfColor.Get(info.goalId).goalIcon));
        return new List<TargetCounter> { counter };
    }

    public void SubsribeToUpdate(TargetCounter counter)
    {
        counters.Add(counter);
    }

    public void ForceUpdateCounters()
    {
        counters.RemoveAll(c => c == null);
        foreach (TargetCounter counter in counters)
        {
            counter.SetCount(GetRemaining());
        }
    }
}
