/*
 * Builds an endless DOTween loop that waits 0.7 s, scales the transform to endValue times its
 * current scale and then back, using the scale captured when called.
 */
using DG.Tweening;
using UnityEngine;

public class AnimationHelper
{
    public static void BreatnAnimHelper(Transform transform, float endValue, float duration)
    {
        Vector3 orignSize = transform.localScale;
        var tweenA = transform.DOScale(orignSize * endValue, duration);
        var tweenB = transform.DOScale(orignSize, duration);
        Sequence breatnAnim = DOTween.Sequence();
        breatnAnim.AppendInterval(0.7f);
        breatnAnim.Append(tweenA);
        breatnAnim.Append(tweenB);
        breatnAnim.SetLoops(-1);
    }
}
