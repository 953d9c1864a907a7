// Stand-in for DOTween's DG.Tweening.DOTween (not DOTween's code): the tween list and the hidden "[DOTween]" object that steps it each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return Each(targetOrId, null, t => t.Kill(complete));
        }

        public static int Play(object targetOrId)
        {
            return Each(targetOrId, null, t => t.playing = true);
        }

        public static int Pause(object targetOrId)
        {
            return Each(targetOrId, null, t => t.playing = false);
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                // First use, or the runner was destroyed (the host was reset): start afresh.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Applies the action to every live top-level tween with that target or id (and id, if given).</summary>
        internal static int Each(object targetOrId, object id, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null)
                    continue;
                bool match = id == null
                    ? Equals(t.target, targetOrId) || Equals(t.id, targetOrId)
                    : Equals(t.target, targetOrId) && Equals(t.id, id);
                if (!match)
                    continue;
                action(t);
                count++;
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null)
                    continue;
                if (t.HasDestroyedTarget())
                {
                    t.active = false;
                    continue;
                }
                if (!t.playing)
                    continue;
                if (t is Sequence s)
                    s.locked = true;
                if (t.GotoTime(t.elapsed + deltaTime))
                    t.Kill(false);
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    /// <summary>The hidden runner on the "[DOTween]" object.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
