// Stand-in for DOTween's extension methods (not DOTween's code): settings, controls, Transform shortcuts and the UI module.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // Here the loop count changes even on a started tween; DOTween ignores SetLoops once
            // the tween has started.
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            if (t.active && !t.started && !t.isFrom)
                t.SetFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            float at = s.duration;
            if (s.Add(at, t, null))
                s.duration = at + t.SequencedDuration;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.duration, null, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s.active && !s.locked)
                s.duration += interval;
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            // Here a tween nested in a sequence is killed too; DOTween ignores control calls on
            // nested tweens and logs a warning.
            t.Kill(complete);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v,
                Vector3.Lerp, new Vector3(endValue, endValue, endValue), duration));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<Vector3>(target, () => target.position, v => target.position = v,
                Vector3.Lerp, endValue, duration));
        }

        /// <summary>Turns each axis the short way round to the given Euler angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v,
                (a, b, t) => Vector3.Lerp(a, new Vector3(a.x + Turn(a.x, b.x), a.y + Turn(a.y, b.y), a.z + Turn(a.z, b.z)), t),
                endValue, duration));
        }

        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
                d -= 360f;
            else if (d < -180f)
                d += 360f;
            return d;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<float>(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, Mathf.Lerp, endValue, duration));
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<Color>(target, () => target.color, c => target.color = c,
                Color.Lerp, endValue, duration));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<float>(target, () => target.fillAmount, v => target.fillAmount = v,
                Mathf.Lerp, Mathf.Clamp01(endValue), duration));
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<float>(target, () => target.horizontalNormalizedPosition,
                v => target.horizontalNormalizedPosition = v, Mathf.Lerp, endValue, duration));
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return DOTween.Register(new TweenerCore<float>(target, () => target.verticalNormalizedPosition,
                v => target.verticalNormalizedPosition = v, Mathf.Lerp, endValue, duration));
        }
    }
}
