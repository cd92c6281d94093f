using DG.Tweening;
using UnityEngine;
using Solsalor.GameCore;

public class ColoredNodeBomb : NodeBomb, IColored, INeedToBeSetup {

    public ItemColor color { get; set; }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        color = info["color"].ItemColor;
        ISlotContent.Repaint(this, color);
    }

    public void OnSetup(Slot slot) {
        // A non-physical colour is painted as a random session colour, which Repaint also stores
        // in the color property.
        ISlotContent.Repaint(this,
            color.IsPhysicalColor()
                ? color
                : SessionInfo.current.colorMask.Values.GetRandom());
    }
}
