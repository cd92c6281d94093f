/*
 * Declares an interface that yields sound names as a non-generic IEnumerator.
 */
using System.Collections;

public interface ISounded {
    IEnumerator GetSoundNames();
}
