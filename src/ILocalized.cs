/*
 * Declares an interface that yields required localization keys as a non-generic IEnumerator.
 */
using System.Collections;

public interface ILocalized {
    IEnumerator RequriedLocalizationKeys ();
}
