// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening): the settings the game calls, each returning
// the tween it was called on. Eases are accepted and ignored (every tween is linear).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // -1 repeats forever and never completes; n > 1 completes after n loops.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        // Every tween is killed on completion; the game only ever asks for that.
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
