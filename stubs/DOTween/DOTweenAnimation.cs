// Stand-in for DOTween Pro's DG.Tweening.DOTweenAnimation component (not DOTween's code): a plain stand-in whose tween animates nothing but keeps the timing.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;
        public float delay;
        public int loops = 1;
        public bool autoPlay = true;

        /// <summary>The tween made by CreateTween; null once it has been killed.</summary>
        [System.NonSerialized] public Tween tween;

        [System.NonSerialized] private float value;

        private void Awake()
        {
            CreateTween();
        }

        private void OnDestroy()
        {
            if (tween != null)
                tween.Kill(false);
            tween = null;
        }

        public void CreateTween()
        {
            var created = DOTween.Register(new TweenerCore<float>(gameObject, () => value, v => value = v, Mathf.Lerp, 1f, duration));
            created.id = id;
            created.delay = delay;
            created.loops = loops == 0 ? 1 : loops;
            created.playing = autoPlay;
            created.onKill = () =>
            {
                if (tween == created)
                    tween = null;
            };
            tween = created;
        }

        public void DOPlayById(string id)
        {
            DOTween.Each(gameObject, id, t => t.playing = true);
        }

        public void DORestartById(string id)
        {
            DOTween.Each(gameObject, id, t =>
            {
                t.Rewind();
                t.playing = true;
            });
        }
    }
}
