/// <summary>
/// Declares a readable and writable ItemColor property named color.
/// </summary>
public interface IColored {
    ItemColor color {
        get;
        set;
    }
}
