// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions): the Transform and Material
// tweens the game calls, as tweens of the property they change.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        // The vector with its x (axis 0) or y (axis 1) set to value.
        private static Vector3 With(Vector3 v, int axis, float value)
        {
            return axis == 0 ? new Vector3(value, v.y, v.z) : new Vector3(v.x, value, v.z);
        }

        /// <summary>
        /// The snapping argument is ignored here and in DOLocalMove and DOLocalMoveY, unlike
        /// DOTween, which rounds the tweened values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3>(() => target.position, v => target.position = v, endValue, duration, Lerp, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<float>(() => target.localPosition.y, v => target.localPosition = With(target.localPosition, 1, v), endValue, duration, LerpFloat, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(() => target.localScale.x, v => target.localScale = With(target.localScale, 0, v), endValue, duration, LerpFloat, target);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(() => target.localScale.y, v => target.localScale = With(target.localScale, 1, v), endValue, duration, LerpFloat, target);
        }

        // Fast takes the shorter way round on each axis and ends exactly on endValue.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Vector3>(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, (a, b, t) =>
            {
                return new Vector3(a.x + ShortDelta(a.x, b.x) * t, a.y + ShortDelta(a.y, b.y) * t, a.z + ShortDelta(a.z, b.z) * t);
            }, target);
        }

        private static float ShortDelta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return new TweenerCore<float>(() => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration, LerpFloat, target);
        }
    }
}
