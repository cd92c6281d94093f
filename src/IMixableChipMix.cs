/*
 * Hands a mix to whichever chip implements IMixable. Prepare picks that chip and asks it for its
 * mixing coroutine, and Destroying replays that coroutine's steps one by one. Prepare must run
 * first, because logic is set only there.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class IMixableChipMix : IChipMix
{
    IEnumerator logic;

    public override IEnumerator Destroying()
    {
        while (logic.MoveNext())
            yield return logic.Current;
    }

    public override void mixSound() 
    {
        SoundPlay.PlaySFX("Combination_rocket_rocket", false, 0.15f, float.MaxValue, float.MaxValue);
    }

    public override void Prepare(IChip firstChip, IChip secondChip, System.Collections.Generic.List<Slot> combineSlots, IChip clickChip = null)
	{
        IMixable m = null;
        IChip anotherChip = null;

        var f = firstChip as IMixable;
        var s = secondChip as IMixable;

        if (f != null && s != null)
        {
            // When both chips are mixable, the higher priority wins; on a tie, the strict
            // comparison gives the logic to the second chip.
            m = f.GetMixingLogicPriority() > s.GetMixingLogicPriority() ? f : s;
            anotherChip = m == f ? secondChip : firstChip;
        }
        else if (f != null)
        {
            m = f;
            anotherChip = secondChip;
        }
        else if (s != null)
        {
            m = s;
            anotherChip = firstChip;
        }
        else throw new Exception("IMixableChipMix: one of mixed chips must implement IMixable interface");

        logic = m.Mixing(anotherChip, clickChip, combineSlots);
    }
}
