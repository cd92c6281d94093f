/*
 * Declares destroyable objects: a Destroying coroutine, a reward value and a destroying flag.
 */
using System.Collections;

public interface IDestroyable {
    IEnumerator Destroying ();
    int destroyReward {
        get;
    }
    bool destroying {
        get;
    }
}
