using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// How the level plays: its mode, the groups a tap takes, and the bombs given at the start.
/// </summary>
public class LevelRule
{
    /// <summary>
    /// The smallest group a tap destroys.
    /// </summary>
    public const int minGroup = 2;

    /// <summary>
    /// Group sizes that leave a bomb where the group was tapped: a rocket from 5 chips, an area bomb
    /// from 7, a colour bomb (of the group's colour) from 9.
    /// </summary>
    public const int rocketGroup = 5;
    public const int areaBombGroup = 7;
    public const int colorBombGroup = 9;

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
    /// Only plain and colour-changing chips make groups; empty when the tap does not reach one.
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
        return slot.isActiveSlot && slot.freeChip is IDefaultSlotContent && !(slot.chip is IBomb) && color.IsPhysicalColor() && slot.color == color;
    }

    /// <summary>
    /// The bomb prefab a group of this size makes, null below rocketGroup.
    /// </summary>
    public IChip GetGroupBomb(int size)
    {
        string name = size >= colorBombGroup ? "ColoredNodeBomb" : size >= areaBombGroup ? "GrayBomb" : size >= rocketGroup ? "HorVCrossGrayBomb" : null;
        return name == null ? null : Content.GetPrefab(name).GetComponent<IChip>();
    }

    /// <summary>
    /// The bomb beside the tapped one (four straight sides) that mixes with it: the one whose mixing
    /// logic leads. Null when there is none.
    /// </summary>
    public IChip GetMixPartner(Slot slot)
    {
        return Utils.straightSides.Where(slot.nearSlot.ContainsKey).Select(side => slot.nearSlot[side].freeChip)
            .Where(c => c is IBomb && c is IMixable)
            .OrderByDescending(c => ((IMixable)c).GetMixingLogicPriority()).FirstOrDefault();
    }

    /// <summary>
    /// Two colour bombs sweep the whole board, two area bombs make a big explosion; any other pair
    /// runs the mixing logic of the leading bomb.
    /// </summary>
    public IChipMix CreateMix(IChip first, IChip second)
    {
        GameObject go = new GameObject("Mix");
        if (first is NodeBomb && second is NodeBomb)
        {
            return go.AddComponent<FullScreenExplosionMix>();
        }
        if (first is GrayBomb && second is GrayBomb)
        {
            return go.AddComponent<BigExplosionMix>();
        }
        return go.AddComponent<IMixableChipMix>();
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
