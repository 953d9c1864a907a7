/*
 * Lets UnityEvents or other scripts drive the DOTweenAnimation components cached in Awake. With
 * considerChildren off it covers this object only; with it on, this object and all its
 * descendants. The components are looked up once, so ones added later are not controlled.
 */
using DG.Tweening;
using UnityEngine;

namespace LorviRa.Presentation
{
    public class DoTweenAnimationController : MonoBehaviour
    {
        public bool considerChildren;

        private DOTweenAnimation[] dotweenAnimations;

        private void Awake()
        {
            // GetComponentsInChildren also returns this GameObject's own components.
            if (considerChildren)
                dotweenAnimations = GetComponentsInChildren<DOTweenAnimation>();
            else
                dotweenAnimations = GetComponents<DOTweenAnimation>();
        }

        public void Play(string id)
        {
            foreach (var dotweenAnim in dotweenAnimations){
                // Every cached component with a matching id is triggered, so several can play
                // together.
                if (dotweenAnim.id.Equals(id))
                {
                    dotweenAnim.DOPlayById(id);
                }
            }
        }

        public void RestartTo(string id)
        {
            foreach (var dotweenAnim in dotweenAnimations)
            {
                if (dotweenAnim.id.Equals(id))
                {
                    // Kills the tweens registered under the GameObject before recreating, so the
                    // restart begins from a freshly built tween rather than the old one.
                    DOTween.Kill(dotweenAnim.gameObject);
                    dotweenAnim.CreateTween();
                    dotweenAnim.DORestartById(id);
                }
            }
        }

        public void Resume()
        {
            foreach (var dotweenAnim in dotweenAnimations)
            {
                // Acts on every tween whose target or id is the component's GameObject, not on the
                // component alone.
                DOTween.Play(dotweenAnim.gameObject);
            }
        }

        public void Pause()
        {
            foreach (var dotweenAnim in dotweenAnimations)
            {
                DOTween.Pause(dotweenAnim.gameObject);
            }
        }
    }
}
