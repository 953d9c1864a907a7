// Stand-in for DOTween's DG.Tweening.Tween, Tweener and Sequence (not DOTween's code): tweens and sequences stepped on the frame loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad
    }

    /// <summary>
    /// DOTween also has an Incremental loop type, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// A tween's clock: delay, duration and loops. Time is measured from creation (delay included);
    /// GotoTime moves the tween there, applies its value and fires OnComplete once at the end.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        internal float elapsed;
        internal Sequence parent;
        internal TweenCallback onComplete;
        internal Action onKill;

        // Frame times add up with float rounding; a tween this close to its end has reached it.
        private const float TimeTolerance = 1e-4f;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        /// <summary>Length when placed in a sequence (an endless tween counts one loop).</summary>
        internal float SequencedDuration
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        /// <summary>Moves to the given time; returns true when this call completed the tween.</summary>
        internal bool GotoTime(float time, bool forceEnd = false)
        {
            if (!active)
                return false;
            int loopCount = loops < 0 ? (forceEnd ? 1 : -1) : loops;
            float full = loopCount < 0 ? float.PositiveInfinity : delay + duration * loopCount;
            if (forceEnd || time > full - TimeTolerance)
                time = full;
            elapsed = time;
            if (time < delay)
                return false;
            if (!started)
            {
                started = true;
                Startup();
            }
            float t = time - delay;
            int loop;
            float p;
            if (duration <= 0f)
            {
                loop = Math.Max(loopCount, 1) - 1;
                p = 1f;
            }
            else
            {
                loop = (int)(t / duration);
                p = (t - loop * duration) / duration;
                if (loopCount >= 0 && loop >= loopCount)
                {
                    loop = loopCount - 1;
                    p = 1f;
                }
            }
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            ApplyLoop(loop, backwards ? 1f - p : p);
            if (!active || completed || loopCount < 0 || time < full)
                return false;
            completed = true;
            Fire(onComplete);
            return true;
        }

        /// <summary>Back to the start, values included, so the tween plays again.</summary>
        internal virtual void Rewind()
        {
            if (started)
                ApplyLoop(0, 0f);
            elapsed = 0f;
            completed = false;
        }

        internal void Kill(bool complete)
        {
            if (!active)
                return;
            if (complete && !completed)
                GotoTime(FullDuration, true);
            active = false;
            Fire(onKill);
        }

        internal abstract void Startup();

        internal abstract void ApplyLoop(int loop, float position);

        internal virtual bool HasDestroyedTarget()
        {
            return target is UnityEngine.Object o && o == null;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of > " + e);
            }
        }

        internal static void Fire(Action callback)
        {
            if (callback != null)
                Fire(new TweenCallback(callback));
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;

        /// <summary>Makes the given end value the start and the current value the end; applied at once.</summary>
        internal abstract void SetFrom();
    }

    /// <summary>A tween of one value of type T, read and written through a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;
        private T endValue;
        private bool valuesSet;

        public TweenerCore(object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void Startup()
        {
            if (valuesSet)
                return;
            valuesSet = true;
            startValue = getter();
        }

        internal override void SetFrom()
        {
            isFrom = true;
            valuesSet = true;
            startValue = endValue;
            endValue = getter();
            setter(startValue);
        }

        internal override void ApplyLoop(int loop, float position)
        {
            // Any ease other than Linear, Unset included, is played here with the OutQuad curve
            // position * (2 - position), for example 0.5 eases to 0.75; DOTween computes each of
            // its many eases with that ease's own curve.
            float e = ease == Ease.Linear ? position : position * (2f - position);
            setter(lerp(startValue, endValue, e));
        }
    }

    /// <summary>Tweens, callbacks and intervals played one after another on one clock.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> items = new List<Item>();
        private int currentLoop;
        internal bool locked;

        internal bool Add(float time, Tween tween, TweenCallback callback)
        {
            if (!active || locked || parent != null)
            {
                UnityEngine.Debug.LogWarning("DOTween: a Sequence that has started, is nested or was killed takes no more elements");
                return false;
            }
            if (tween != null && (!tween.active || tween.parent != null || tween == this))
                return false;
            if (tween != null)
                tween.parent = this;
            items.Add(new Item { time = time, tween = tween, callback = callback });
            return true;
        }

        internal override void Startup()
        {
            locked = true;
        }

        internal override void ApplyLoop(int loop, float position)
        {
            float time = position * duration;
            if (loop != currentLoop)
            {
                // A new loop: finish the old one, then rewind every element (last first).
                Process(duration);
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    items[i].done = false;
                    if (items[i].tween != null)
                        items[i].tween.Rewind();
                }
                currentLoop = loop;
            }
            Process(time);
        }

        private void Process(float time)
        {
            foreach (Item item in items.ToArray())
            {
                if (!active)
                    return;
                if (item.done || time < item.time)
                    continue;
                if (item.callback != null)
                {
                    item.done = true;
                    Fire(item.callback);
                }
                else if (!item.tween.active || item.tween.GotoTime(time - item.time))
                {
                    item.done = true;
                }
            }
        }

        internal override void Rewind()
        {
            if (started)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    items[i].done = false;
                    if (items[i].tween != null)
                        items[i].tween.Rewind();
                }
            }
            currentLoop = 0;
            elapsed = 0f;
            completed = false;
        }

        internal override bool HasDestroyedTarget()
        {
            foreach (Item item in items)
                if (item.tween != null && item.tween.HasDestroyedTarget())
                    return true;
            return false;
        }
    }
}
