using System;
using UnityEngine;

/// <summary>
/// Relays the animation events of its object's Animator: the clips call AnimEnd0 or AnimEnd1 at
/// their end, which run whatever the owner set in Action0 or Action1.
/// </summary>
public class AnimEnd : MonoBehaviour
{
    public Action Action0;
    public Action Action1;

    public void AnimEnd0()
    {
        if (Action0 != null)
        {
            Action0();
        }
    }

    public void AnimEnd1()
    {
        if (Action1 != null)
        {
            Action1();
        }
    }
}
