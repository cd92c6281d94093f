// Stand-in for DOTween's static DOTween class (DG.Tweening) and its hidden updater: a MonoBehaviour on a
// DontDestroyOnLoad GameObject that advances every live tween by Time.deltaTime each frame. It is made on
// the first tween and made again (dropping the old tweens) once it has been destroyed, e.g. by an engine reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, ShortcutExtensions.LerpFloat, null);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color>(getter, setter, endValue, duration, (a, b, t) => Color.Lerp(a, b, t), null);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        private static DOTweenRunner instance;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(tween);
        }

        private void Update()
        {
            if (instance != this)
            {
                return;
            }
            float dt = Time.deltaTime;
            foreach (var tween in tweens.ToArray())
            {
                if (tween.active && tween.playing && !tween.complete && !tween.inSequence)
                {
                    try
                    {
                        tween.Advance(dt);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
            tweens.RemoveAll(t => !t.active || t.complete || t.inSequence);
        }
    }
}
