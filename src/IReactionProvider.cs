/*
 * Defines bit-flag reaction kinds (Move | Match is 3), reaction outcomes, and a provider that
 * returns reactor coroutine logic with XML serialization.
 */
using System;
using System.Collections;
using System.Xml.Linq;

[Flags]
public enum ReactionType
{
    Move=1,
    Match=2
}

public enum ReactionResult
{
    Gravity,
    GravityAndRepeate,
    Complete
}

public interface IReactionProvider
{
    Func<IEnumerator> GetReactorLogic();

    void Serialize(XElement xml);

    void Deserizalie(XElement xml);
}
