/// <summary>
/// Chips whose colours a shuffle may swap.
/// </summary>
public interface IShuffled
{
}
