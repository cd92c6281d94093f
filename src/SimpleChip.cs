using System.Collections;
using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// The plain coloured chip: the default content of a slot and of the refill.
/// </summary>
public class SimpleChip : IChip, IColored, IDestroyable, IDefaultSlotContent, INeedToBeSetup, IGenerated, IShuffled
{
    ItemColor _color;

    public ItemColor color
    {
        get { return _color; }
        set { _color = value; }
    }

    public int destroyReward
    {
        get { return 1; }
    }

    public bool CanBeSetInNewSlot(LevelDesign design, SlotSettings slot)
    {
        return true;
    }

    /// <summary>
    /// The level's colour, or a random colour of the level when the cell names none.
    /// </summary>
    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        ItemColor c = info["color"].ItemColor;
        Repaint(this, c.IsPhysicalColor() ? c : SessionInfo.current.colorMask.Values.GetRandom());
    }

    public void OnSetup(Slot slot)
    {
        Repaint(this, SessionInfo.current.colorMask.Values.GetRandom());
    }

    /// <summary>
    /// A chip merging into a bomb only waits out the merge; otherwise it pops (Slot.HitAndScore scores it).
    /// </summary>
    public IEnumerator Destroying()
    {
        if (combinating)
        {
            yield return new WaitForSeconds(0.32f);
            yield break;
        }
        animator.Play("Destroying");
        yield return new WaitForSeconds(0.15f);
    }
}
