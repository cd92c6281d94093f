using System.Collections.Generic;

/// <summary>
/// One item placed in a cell: prefab name, kind and parameters.
/// </summary>
public class SlotContent
{
    public enum Type
    {
        Chip,
        Block,
        Modifier,
        ChipModifier,
        Cage
    }

    public string name;
    public Type type;
    public string sign;
    public List<LevelParameter> parameters = new List<LevelParameter>();

    public SlotContent(string name, Type type)
    {
        this.name = name;
        this.type = type;
    }

    public LevelParameter this[string parameterName]
    {
        get { return LevelParameter.Find(parameters, parameterName); }
    }
}
