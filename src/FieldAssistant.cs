using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// Builds the board under this object (the board root, at the world origin), fills it, and moves
/// the chips: gravity along each slot's falling sides and refill from the top.
/// </summary>
public class FieldAssistant : MonoBehaviourAssistant<FieldAssistant>
{
    /// <summary>
    /// Seconds a chip takes to fall one slot.
    /// </summary>
    public const float fallTime = 0.06f;

    static readonly Dictionary<Side, int2> sideSteps = new Dictionary<Side, int2>
    {
        { Side.Top, new int2(0, 1) }, { Side.Bottom, new int2(0, -1) },
        { Side.Left, new int2(-1, 0) }, { Side.Right, new int2(1, 0) },
        { Side.TopLeft, new int2(-1, 1) }, { Side.TopRight, new int2(1, 1) },
        { Side.BottomLeft, new int2(-1, -1) }, { Side.BottomRight, new int2(1, -1) }
    };

    /// <summary>
    /// One slot per cell of the design, then its contents in list order; empty chip slots get a
    /// SimpleChip before cages and modifiers are laid over them.
    /// </summary>
    public void CreateField(LevelDesign design)
    {
        Slot.Clear();
        float offset = Project.main.slot_offset;
        GameObject slotPrefab = Content.GetPrefab("Slot");
        foreach (SlotSettings settings in design.slots)
        {
            Slot slot = Instantiate(slotPrefab).GetComponent<Slot>();
            slot.name = "Slot_" + settings.position.x + "_" + settings.position.y;
            slot.position = new int2(settings.position.x, settings.position.y);
            slot.transform.SetParent(transform, false);
            slot.transform.localPosition = new Vector3((slot.x - (design.fieldSize.x - 1) / 2f) * offset, (slot.y - (design.fieldSize.y - 1) / 2f) * offset, 0);
            Slot.all[slot.position] = slot;
        }
        foreach (Slot slot in Slot.all.Values)
        {
            foreach (KeyValuePair<Side, int2> step in sideSteps)
            {
                Slot near;
                if (Slot.all.TryGetValue(new int2(slot.x + step.Value.x, slot.y + step.Value.y), out near))
                {
                    slot.nearSlot[step.Key] = near;
                }
            }
            slot.falling[Side.Bottom] = null;
            slot.CulculateFallingSlot();
        }
        FieldArea.position = transform.position;

        var later = new List<System.Action>();
        foreach (SlotSettings settings in design.slots)
        {
            Slot slot = Slot.all[settings.position];
            foreach (SlotContent info in settings.content)
            {
                GameObject prefab = Content.GetPrefab(info.name);
                ISlotContent reference = prefab ? prefab.GetComponent<ISlotContent>() : null;
                if (reference == null)
                {
                    Debug.LogError("No content prefab " + info.name);
                }
                else if (reference is ICage || reference is IChipModifier || reference is ISlotModifier)
                {
                    later.Add(() => Place(reference, slot, info));
                }
                else
                {
                    Place(reference, slot, info);
                }
            }
        }
        foreach (Slot slot in Slot.all.Values)
        {
            if (CanHoldNewChip(slot))
            {
                Add<SimpleChip>(slot);
            }
        }
        later.ForEach(place => place());
    }

    /// <summary>
    /// Puts a copy of the reference on the slot (a random slot with a SimpleChip when none is
    /// given), painted in the colour when both have one; a new chip takes the old chip's place.
    /// Null when there is no such slot.
    /// </summary>
    public ISlotContent Add(ISlotContent reference, Slot slot = null, ItemColor color = ItemColor.Unknown)
    {
        if (slot == null)
        {
            slot = Slot.allActive.Values.Where(s => s.chip is SimpleChip && !s.chip.destroying && !s.isOccupied).GetRandom();
            if (slot == null)
            {
                return null;
            }
        }
        if (reference is IChip && slot.chip)
        {
            IChip old = slot.chip;
            slot.DetachContent(old);
            old.Kill();
        }
        ISlotContent content = Place(reference, slot, null);
        if (color.IsPhysicalColor() && content is IColored)
        {
            ISlotContent.Repaint(content, color);
        }
        return content;
    }

    public T Add<T>(Slot slot, ItemColor color = ItemColor.Unknown) where T : ISlotContent
    {
        return (T)Add(Content.GetPrefab(typeof(T).Name).GetComponent<T>(), slot, color);
    }

    public T Add<T>(int2 position, ItemColor color = ItemColor.Unknown) where T : ISlotContent
    {
        return Slot.all.ContainsKey(position) ? Add<T>(Slot.all[position], color) : null;
    }

    /// <summary>
    /// Setup, Initialize, then the content's own setup: from the level's cell info when there is
    /// one, else as new content.
    /// </summary>
    ISlotContent Place(ISlotContent reference, Slot slot, SlotContent info)
    {
        ISlotContent content = Content.Emit(reference);
        if (info != null)
        {
            content.sign = info.sign;
        }
        slot.AttachContent(content);
        content.Setup(slot);
        content.Initialize();
        INeedToBeSetup setup = content as INeedToBeSetup;
        if (setup != null)
        {
            if (info != null)
            {
                setup.OnSetupByContentInfo(slot, info);
            }
            else
            {
                setup.OnSetup(slot);
            }
        }
        if (content is ISortingLayer)
        {
            ((ISortingLayer)content).sortingLayer(slot.y);
        }
        return content;
    }

    /// <summary>
    /// An active slot that may take a chip and has none, nothing over it and nothing holding it.
    /// </summary>
    bool CanHoldNewChip(Slot slot)
    {
        return slot.isActiveSlot && !slot.chip && !slot.block && !slot.cage && !slot.isOccupied
            && slot.modifiers.All(m => m.CanItContainChip());
    }

    bool CanFall(Slot slot)
    {
        return slot.freeChip && !slot.isOccupied;
    }

    /// <summary>
    /// One step of gravity: each chip that can fall moves one slot along its falling sides, and
    /// each empty top slot (no slot above it) gets a new SimpleChip from above. True when anything
    /// moved.
    /// </summary>
    public bool GravityStep()
    {
        bool moved = false;
        var fallen = new HashSet<IChip>();
        float offset = Project.main.slot_offset;
        foreach (Slot slot in Slot.allActive.Values.OrderBy(s => s.y).ThenBy(s => s.x).ToList())
        {
            if (!CanFall(slot) || fallen.Contains(slot.chip))
            {
                continue;
            }
            Slot target = slot.falling.Values.FirstOrDefault(t => t && CanHoldNewChip(t));
            if (target == null)
            {
                continue;
            }
            IChip chip = slot.chip;
            slot.DetachContent(chip);
            Vector3 from = slot.transform.localPosition - target.transform.localPosition;
            target.AttachContent(chip);
            chip.transform.localPosition = from;
            chip.transform.DOLocalMove(Vector3.zero, fallTime);
            fallen.Add(chip);
            moved = true;
        }
        foreach (Slot slot in Slot.allActive.Values)
        {
            if (!slot.nearSlot.ContainsKey(Side.Top) && CanHoldNewChip(slot))
            {
                IChip chip = Add<SimpleChip>(slot);
                chip.transform.localPosition = new Vector3(0, offset, 0);
                chip.transform.DOLocalMove(Vector3.zero, fallTime);
                moved = true;
            }
        }
        return moved;
    }

    /// <summary>
    /// Each ingredient (IngredientChip, RainbowHorseChip) free at the bottom of its column or on an
    /// IngredientHolder is collected: hit, so that its goal counts it. True when one was.
    /// </summary>
    public bool CollectIngredients()
    {
        bool collected = false;
        foreach (Slot slot in Slot.allActive.Values.ToList())
        {
            IChip chip = slot.chip;
            if ((chip is IngredientChip || chip is RainbowHorseChip) && CanFall(slot)
                && (!slot.nearSlot.ContainsKey(Side.Bottom) || slot.GetModifier(m => m is IngredientHolder)))
            {
                slot.HitAndScore(HitReason.Unknown);
                collected = true;
            }
        }
        return collected;
    }

    /// <summary>
    /// When no tap can take a group (and there is no bomb), the colours of the shuffled chips are
    /// dealt out again until one can.
    /// </summary>
    public void ShuffleIfStuck(LevelRule rule)
    {
        for (int tries = 0; tries < 100 && !Slot.allActive.Values.Any(s => s.chip is IBomb || rule.FindGroup(s).Count >= LevelRule.minGroup); tries++)
        {
            List<IChip> chips = Slot.allActive.Values.Select(s => s.chip).Where(c => c is IShuffled && c is IColored && !c.destroying).ToList();
            List<ItemColor> colors = chips.Select(c => ((IColored)c).color).OrderBy(c => Random.Range(0f, 1f)).ToList();
            for (int i = 0; i < chips.Count; i++)
            {
                ISlotContent.Repaint(chips[i], colors[i]);
            }
        }
    }
}
