/*
 * Rewrites every slot's falling directions from level extension data: each slot's set is cleared
 * and, when the slot has an extension, refilled with the straight sides flagged true before its
 * falling slot is recalculated.
 */
using UnityEngine;

public class AntiGravitation : ILevelExtension {
    public override void Setup(LevelExtensionInfo info) {
        foreach(Slot slot in Slot.all.Values) {
            SlotExtension extension = info.GetSlot(slot.position);
            slot.falling.Clear();

            // Slots without an extension keep an empty falling set and skip the recalculation.
            if (extension == null)
                continue;

            foreach(Solsalor.GameCore.Side side in Solsalor.GameCore.Utils.straightSides) {
                if (extension[side.ToString()].Bool) { 
                    slot.falling.Add(side, null);
                }
            }
            slot.CulculateFallingSlot();
        }
    }
}
