using System.Collections.Generic;
using Solsalor.GameCore;

/// <summary>
/// One playable cell of a level and what it holds, in layer order.
/// </summary>
public class SlotSettings
{
    /// <summary>
    /// y = 0 is the bottom row.
    /// </summary>
    public int2 position;
    public List<SlotContent> content = new List<SlotContent>();

    public SlotSettings(int x, int y)
    {
        position = new int2(x, y);
    }
}
