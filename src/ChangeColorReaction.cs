/*
 * A move-type reaction with priority 1. It gives every active ChangeColorChip that is its slot's
 * current chip a new random color from the level's color mask, then marks the board dirty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;

public class ChangeColorReaction : Reaction {

	public override int GetPriority() { return 1; }

	public override ReactionType GetReactionType() {
		return ReactionType.Move;
	}

	public override IEnumerator React() {		
		var chips = ILiveContent.GetAll<ChangeColorChip> (x => {return x.isActiveContent && (x.slot.GetCurrentContent() is IChip);});
		if(chips.Count == 0) yield break;
        // At least two colors are required, because the loop below redraws until the color differs
        // and would never end with only one.
        if (SessionInfo.current.colorMask.Values.Count < 2) throw new System.Exception("ChangeColorChip: this chip should be used in the Level with more than two colors!");
        ItemColor newColor;
        foreach (var chip in chips) {
            newColor = SessionInfo.current.colorMask.Values.GetRandom();
            while (newColor == chip.color) {
                newColor = SessionInfo.current.colorMask.Values.GetRandom();
            }
            chip.color = newColor;
            ISlotContent.Repaint(chip, newColor);
        }
        Slot.dirty = true;
    }
}
