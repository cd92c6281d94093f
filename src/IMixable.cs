/*
 * Declares a mixing contract: a priority value plus a Mixing coroutine over two chips and combined
 * slots.
 */
using System.Collections;
using System.Collections.Generic;

public interface IMixable {
    int GetMixingLogicPriority ();

	IEnumerator Mixing (IChip secondChip, IChip clickChip, List<Slot> combineSlots);
}
