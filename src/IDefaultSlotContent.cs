/// <summary>
/// Declares a check on whether content may go into a new slot of a design.
/// </summary>
public interface IDefaultSlotContent {
    bool CanBeSetInNewSlot (LevelDesign design, SlotSettings slot);
}
