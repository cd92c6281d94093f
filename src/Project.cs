using Solsalor.GameCore;
using UnityEngine.Events;

/// <summary>
/// The board's events and sizes. The events are made new when a Game scene wakes, so no listener
/// of an earlier level is called.
/// </summary>
public class Project : MonoBehaviourAssistant<Project>
{
    public class ContentEvent : UnityEvent<ISlotContent>
    {
    }

    /// <summary>
    /// Raised before a content's Destroying runs, with destroying and hitReason already set.
    /// </summary>
    public static ContentEvent onSlotContentPrepareToDestroy = new ContentEvent();
    /// <summary>
    /// Raised once the session exists and the board is built.
    /// </summary>
    public static UnityEvent onLevelCreate = new UnityEvent();
    public static UnityEvent onSlotContentIncreate = new UnityEvent();

    /// <summary>
    /// The distance between slot centres, in world units.
    /// </summary>
    public float slot_offset = 1f;

    protected override void Awake()
    {
        base.Awake();
        onSlotContentPrepareToDestroy = new ContentEvent();
        onLevelCreate = new UnityEvent();
        onSlotContentIncreate = new UnityEvent();
    }
}
