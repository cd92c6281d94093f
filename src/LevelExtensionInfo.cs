using System.Collections.Generic;
using Solsalor.GameCore;

/// <summary>
/// The cell data handed to a level extension.
/// </summary>
public class LevelExtensionInfo
{
    public List<SlotExtension> slots = new List<SlotExtension>();

    /// <summary>
    /// The cell's extension data, or null.
    /// </summary>
    public SlotExtension GetSlot(int2 position)
    {
        return slots.Find(s => s.position.Equals(position));
    }
}
