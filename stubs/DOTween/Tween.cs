// Stand-in for DOTween's Tween, Tweener, Sequence, their delegates and enums and Kill (DG.Tweening): tweens run on
// the engine's simulated clock (see DOTweenRunner), interpolate linearly whatever the ease, and reach their
// end values at the end of their duration.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        OutBack,
        Flash
    }

    public enum RotateMode
    {
        Fast
    }

    public abstract class Tween
    {
        // Called once when the tween completes (OnComplete sets this same field, as in DOTween).
        public TweenCallback onComplete;

        internal float duration;
        internal int loops = 1;
        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        internal bool inSequence;
        private float elapsed;
        private int completedLoops;

        public void Pause()
        {
            playing = false;
        }

        public void Play()
        {
            if (active && !complete)
            {
                playing = true;
            }
        }

        public bool IsPlaying()
        {
            return active && playing && !complete;
        }

        // Moves the tween on by dt seconds of its own time; a tween whose target is gone is killed silently.
        internal void Advance(float dt)
        {
            elapsed += dt;
            while (active && !complete)
            {
                float t = elapsed < duration ? elapsed : duration;
                if (!Apply(t))
                {
                    active = false;
                    playing = false;
                    return;
                }
                if (!active || elapsed < duration)
                {
                    return;
                }
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Finish();
                    return;
                }
                elapsed -= duration;
                RestartLoop();
                if (duration <= 0)
                {
                    return;
                }
            }
        }

        private void Finish()
        {
            complete = true;
            playing = false;
            active = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        // Sets the values for time t (0..duration) of the current loop; false when the target is gone.
        internal abstract bool Apply(float t);

        internal virtual void RestartLoop()
        {
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A tween of one value between the value read when the tween starts and its end value.
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endValue;
        private readonly Func<T, T, float, T> lerp;
        private readonly UnityEngine.Object target;
        private bool started;
        private T startValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.target = target;
            DOTweenRunner.Add(this);
        }

        internal override bool Apply(float t)
        {
            if (!ReferenceEquals(target, null) && target == null)
            {
                return false;
            }
            try
            {
                if (!started)
                {
                    startValue = getter();
                    started = true;
                }
                setter(t >= duration ? endValue : lerp(startValue, endValue, t / duration));
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        private class Entry
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastStart;

        internal Sequence()
        {
            DOTweenRunner.Add(this);
        }

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            Add(new Entry { start = duration, tween = t });
            duration += t.duration;
            return this;
        }

        public Sequence Join(Tween t)
        {
            Add(new Entry { start = lastStart, tween = t });
            duration = Math.Max(duration, lastStart + t.duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(new Entry { start = duration, callback = callback });
            return this;
        }

        private void Add(Entry entry)
        {
            if (entry.tween != null)
            {
                entry.tween.inSequence = true;
            }
            entries.Add(entry);
        }

        // Runs every part that time t has reached: tweens to their position, callbacks and completions once.
        internal override bool Apply(float t)
        {
            foreach (var e in entries.ToArray())
            {
                if (e.done || t < e.start)
                {
                    continue;
                }
                if (e.callback != null)
                {
                    e.done = true;
                    e.callback();
                }
                else
                {
                    float local = t - e.start;
                    if (local >= e.tween.duration)
                    {
                        local = e.tween.duration;
                        e.done = true;
                    }
                    if (!e.tween.active || !e.tween.Apply(local))
                    {
                        return false;
                    }
                    if (e.done && e.tween.onComplete != null)
                    {
                        e.tween.onComplete();
                    }
                }
                if (!active)
                {
                    return true;
                }
            }
            return true;
        }

        internal override void RestartLoop()
        {
            foreach (var e in entries)
            {
                e.done = false;
            }
        }
    }

    public static class TweenExtensions
    {
        // Stops the tween where it is; a null tween is passed over, as in DOTween.
        public static void Kill(this Tween t)
        {
            if (t == null)
            {
                return;
            }
            t.active = false;
            t.playing = false;
        }
    }
}
