using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;

/// <summary>
/// How the level plays: its mode, the groups a tap takes, and the bombs given at the start.
/// </summary>
public class LevelRule
{
    /// <summary>
    /// The smallest group a tap destroys.
    /// </summary>
    public const int minGroup = 2;

    PlayingMode mode = PlayingMode.Playing;

    /// <summary>
    /// Obstacles set it to 0 whenever they lose a layer or break.
    /// </summary>
    public int LittleMatchCount { get; set; }

    public PlayingMode GetMode()
    {
        return mode;
    }

    public void SetMode(PlayingMode mode)
    {
        this.mode = mode;
    }

    /// <summary>
    /// The tapped chip and every chip of its colour joined to it through the four straight sides.
    /// Empty when the tap does not reach a coloured chip.
    /// </summary>
    public List<Slot> FindGroup(Slot start)
    {
        var group = new List<Slot>();
        ItemColor color = start.color;
        if (!Matchable(start, color))
        {
            return group;
        }
        var open = new Queue<Slot>();
        open.Enqueue(start);
        group.Add(start);
        while (open.Count > 0)
        {
            Slot slot = open.Dequeue();
            foreach (Side side in Utils.straightSides)
            {
                Slot near;
                if (slot.nearSlot.TryGetValue(side, out near) && !group.Contains(near) && Matchable(near, color))
                {
                    group.Add(near);
                    open.Enqueue(near);
                }
            }
        }
        return group;
    }

    static bool Matchable(Slot slot, ItemColor color)
    {
        return slot.isActiveSlot && slot.chip && slot.GetCurrentContent() == slot.chip && !slot.chip.destroying
            && color.IsPhysicalColor() && slot.color == color;
    }

    /// <summary>
    /// Runs the bombs chosen for this level (LevelHelper.FrontBoosters: goods id to booster prefab)
    /// and empties the list. At the start (free is false) each one used costs one item.
    /// </summary>
    public void GenerateBoosters(bool free)
    {
        Dictionary<int, string> boosters = BaseManager<LevelHelper>.Instance.FrontBoosters;
        foreach (KeyValuePair<int, string> pair in boosters.ToList())
        {
            boosters.Remove(pair.Key);
            UnityEngine.GameObject prefab = Content.GetPrefab(pair.Value);
            IBooster booster = prefab ? prefab.GetComponent<IBooster>() : null;
            if (booster == null)
            {
                continue;
            }
            if (!free)
            {
                BaseManager<MUserInfoManager>.Instance.ConsumeGoods(pair.Key, 1);
            }
            SessionAssistant.main.RunBooster(booster);
        }
    }
}
