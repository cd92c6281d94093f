/// <summary>
/// A level rule that changes the board once it is built.
/// </summary>
public abstract class ILevelExtension
{
    public abstract void Setup(LevelExtensionInfo info);
}
