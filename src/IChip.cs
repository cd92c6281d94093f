using UnityEngine;

/// <summary>
/// Content that falls and matches: the slot's chip.
/// </summary>
public abstract class IChip : ISlotContent
{
    protected Transform _iconTransform;
    /// <summary>
    /// The chip is merging into a new bomb.
    /// </summary>
    public bool combinating;
    /// <summary>
    /// The prefab it was made from.
    /// </summary>
    public ISlotContent original;
    public IChipModifier chipModifier;

    public IColored colored
    {
        get { return this as IColored; }
    }

    public IDestroyable destroyable
    {
        get { return this as IDestroyable; }
    }
}
