using System.Collections.Generic;
using Solsalor.GameCore;

/// <summary>
/// Extra parameters of one cell, used by level extensions.
/// </summary>
public class SlotExtension
{
    public int2 position;
    public List<LevelParameter> parameters = new List<LevelParameter>();

    public SlotExtension(int2 position)
    {
        this.position = position;
    }

    public static int2 GetInt2(int x, int y)
    {
        return new int2(x, y);
    }

    public LevelParameter this[string parameterName]
    {
        get { return LevelParameter.Find(parameters, parameterName); }
    }
}
