/// <summary>
/// Declares two setup callbacks: one takes only a slot, the other also takes content info.
/// </summary>
public interface INeedToBeSetup {
	void  OnSetupByContentInfo(Slot slot, SlotContent info);
    void OnSetup(Slot slot);
}
