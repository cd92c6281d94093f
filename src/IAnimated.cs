/*
 * Declares an interface that yields animation names as a non-generic IEnumerator.
 */
using System.Collections;

public interface IAnimated {
    IEnumerator GetAnimationNames();
}
