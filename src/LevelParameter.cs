using System.Collections.Generic;
using Solsalor.GameCore;

/// <summary>
/// One named value of a level item. Numbers live in Float; Int reads and writes it, Bool reads it.
/// </summary>
public class LevelParameter
{
    public string name;
    public float Float;
    public ItemColor ItemColor = ItemColor.Unknown;
    public int2 Coordinate = new int2(0, 0);
    public string Text;

    public LevelParameter(string name)
    {
        this.name = name;
    }

    public int Int
    {
        get { return (int)Float; }
        set { Float = value; }
    }

    public bool Bool
    {
        get { return Float != 0; }
    }

    /// <summary>
    /// The parameter with that name, or a new empty one (not added) when there is none.
    /// </summary>
    internal static LevelParameter Find(List<LevelParameter> parameters, string name)
    {
        if (parameters != null)
        {
            LevelParameter found = parameters.Find(p => p.name == name);
            if (found != null)
            {
                return found;
            }
        }
        return new LevelParameter(name);
    }
}
