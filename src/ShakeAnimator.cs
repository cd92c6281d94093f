using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes an object about its place (the camera, on a big explosion).
/// </summary>
public static class ShakeAnimator
{
    /// <summary>
    /// vibrato moves of up to strength each, over duration seconds, then back to the start.
    /// </summary>
    public static IEnumerator ShakeObject(Transform target, float strength, float duration, int vibrato)
    {
        Vector3 start = target.localPosition;
        for (int i = 0; i < vibrato; i++)
        {
            target.localPosition = start + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
            yield return new WaitForSeconds(duration / vibrato);
        }
        target.localPosition = start;
    }
}
