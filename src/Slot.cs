using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// One cell of the board, at its grid position: its chip, block, cage and modifiers, its neighbours
/// and the sides its chip falls to. A tap on it goes to the ControlAssistant, as a collider's would.
/// </summary>
public class Slot : MonoBehaviour
{
    public static Dictionary<int2, Slot> all = new Dictionary<int2, Slot>();

    /// <summary>
    /// Every slot is active (nothing turns one off), so this is all.
    /// </summary>
    public static Dictionary<int2, Slot> allActive
    {
        get { return all; }
    }

    /// <summary>
    /// The board changed outside a move (set by ChangeColorReaction); nothing reads it, as
    /// ShuffleIfStuck checks for a possible match after every move.
    /// </summary>
    public static bool dirty;
    /// <summary>
    /// Slots kept out of gravity and refill, by the key that took them ("" for occupy).
    /// </summary>
    static Dictionary<string, List<Slot>> occupied = new Dictionary<string, List<Slot>>();

    public int2 position;
    public bool isActiveSlot = true;
    public IChip chip { get; set; }
    public IBlock block;
    public ICage cage;
    public List<ISlotModifier> modifiers = new List<ISlotModifier>();
    public Dictionary<Side, Slot> nearSlot = new Dictionary<Side, Slot>();
    /// <summary>
    /// The sides the chip falls to; CulculateFallingSlot fills in the slots.
    /// </summary>
    public Dictionary<Side, Slot> falling = new Dictionary<Side, Slot>();

    public int x
    {
        get { return position.x; }
    }

    public int y
    {
        get { return position.y; }
    }

    /// <summary>
    /// The chip's colour, Unknown without a coloured chip.
    /// </summary>
    public ItemColor color
    {
        get { return chip is IColored ? ((IColored)chip).color : ItemColor.Unknown; }
    }

    public bool isOccupied
    {
        get { return occupied.Values.Any(list => list.Contains(this)); }
    }

    public static void Clear()
    {
        all.Clear();
        occupied.Clear();
    }

    public static void occupy(List<Slot> slots)
    {
        forceOccupy("", slots);
    }

    public static void occupy(List<int2> positions)
    {
        occupy(positions.Where(all.ContainsKey).Select(p => all[p]).ToList());
    }

    public static void forceOccupy(string key, List<Slot> slots)
    {
        if (!occupied.ContainsKey(key))
        {
            occupied[key] = new List<Slot>();
        }
        occupied[key].AddRange(slots);
    }

    public static void release(List<Slot> slots)
    {
        if (occupied.ContainsKey(""))
        {
            slots.ForEach(s => occupied[""].Remove(s));
        }
    }

    public static void release(List<int2> positions)
    {
        release(positions.Where(all.ContainsKey).Select(p => all[p]).ToList());
    }

    public static void release(string key)
    {
        occupied.Remove(key);
    }

    /// <summary>
    /// What a hit or a tap reaches first: the cage, the block, the chip's wrap, then the chip.
    /// </summary>
    public ISlotContent GetCurrentContent()
    {
        if (cage)
        {
            return cage;
        }
        if (block)
        {
            return block;
        }
        if (chip && chip.chipModifier)
        {
            return chip.chipModifier;
        }
        return chip ? chip : null;
    }

    /// <summary>
    /// The chip when a hit or a tap reaches it and it is not being destroyed, else null.
    /// </summary>
    public IChip freeChip
    {
        get { return chip && !chip.destroying && GetCurrentContent() == chip ? chip : null; }
    }

    /// <summary>
    /// The other slots that the big block anchored here covers: GetSize() slots to the right and
    /// down, this slot being the top-left one. They hold the same block.
    /// </summary>
    public IEnumerable<Slot> Colonies
    {
        get
        {
            IBigSize big = block as IBigSize;
            if (big == null || block.slot != this)
            {
                yield break;
            }
            for (int i = 0; i < big.GetSize(); i++)
            {
                for (int j = 0; j < big.GetSize(); j++)
                {
                    Slot colony;
                    if ((i > 0 || j > 0) && all.TryGetValue(new int2(x + i, y - j), out colony))
                    {
                        yield return colony;
                    }
                }
            }
        }
    }

    public ISlotModifier GetModifier(System.Func<ISlotModifier, bool> predicate)
    {
        return modifiers.FirstOrDefault(predicate);
    }

    /// <summary>
    /// Puts the content in its place by its kind and parents it to this slot (where it is, when it
    /// is there already); a big block also covers its colonies.
    /// </summary>
    public void AttachContent(ISlotContent content)
    {
        if (content is IChip)
        {
            chip = (IChip)content;
        }
        else if (content is IBlock)
        {
            block = (IBlock)content;
        }
        else if (content is ICage)
        {
            cage = (ICage)content;
        }
        else if (content is ISlotModifier)
        {
            modifiers.Add((ISlotModifier)content);
        }
        else if (content is IChipModifier && chip)
        {
            ((IChipModifier)content).slotContent = chip;
            chip.chipModifier = (IChipModifier)content;
        }
        content.slot = this;
        if (content.transform.parent != transform)
        {
            content.transform.SetParent(transform, false);
            content.transform.localPosition = Vector3.zero;
        }
        foreach (Slot colony in Colonies)
        {
            if (colony.chip)
            {
                IChip old = colony.chip;
                colony.DetachContent(old);
                old.Kill();
            }
            colony.block = block;
        }
    }

    public void DetachContent(ISlotContent content)
    {
        if (chip == content)
        {
            chip = null;
        }
        else if (block == content)
        {
            foreach (Slot colony in Colonies.ToList())
            {
                colony.block = null;
            }
            block = null;
        }
        else if (cage == content)
        {
            cage = null;
        }
        else if (content is IChipModifier && chip && chip.chipModifier == content)
        {
            chip.chipModifier = null;
        }
        modifiers.Remove(content as ISlotModifier);
    }

    /// <summary>
    /// Hits the modifiers, then the current content; the score goes to the session.
    /// </summary>
    public int HitAndScore(HitReason reason, ILiveContent from = null)
    {
        int score = 0;
        foreach (ISlotModifier modifier in modifiers.ToList())
        {
            score += modifier.Hit(reason, from);
        }
        ISlotContent content = GetCurrentContent();
        if (content)
        {
            score += content.Hit(reason, from);
        }
        SessionInfo.current.AddScorePoint(score);
        return score;
    }

    /// <summary>
    /// Resolves each side in falling to the neighbour on that side.
    /// </summary>
    public void CulculateFallingSlot()
    {
        foreach (Side side in falling.Keys.ToList())
        {
            Slot target;
            nearSlot.TryGetValue(side, out target);
            falling[side] = target;
        }
    }

    /// <summary>
    /// Draws the sprites under t in the order of the row.
    /// </summary>
    public void SetRenderOrderLayer(Transform t, int row)
    {
        foreach (SpriteRenderer renderer in t.GetComponentsInChildren<SpriteRenderer>(true))
        {
            renderer.sortingOrder = row;
        }
    }

    /// <summary>
    /// Marks the slot as a booster's possible target (its Highlight child) until Unlight.
    /// </summary>
    public void Highlight()
    {
        transform.Find("Highlight").gameObject.SetActive(true);
    }

    public void Unlight()
    {
        transform.Find("Highlight").gameObject.SetActive(false);
    }

    void OnMouseUpAsButton()
    {
        ControlAssistant.main.OnSlotClick(this);
    }
}
