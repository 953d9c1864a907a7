/*
 * Pauses and resumes a Spine SkeletonGraphic on the same GameObject by toggling its freeze flag,
 * so it can be driven from UnityEvents. The component is fetched once in Awake.
 */
using UnityEngine;

namespace LorviRa.Presentation
{
    [RequireComponent(typeof(Spine.Unity.SkeletonGraphic))]
    public class SkeletonGraphicPauser : MonoBehaviour
    {
        Spine.Unity.SkeletonGraphic skeletonGraphic;

        void Awake()
        {
            skeletonGraphic = GetComponent<Spine.Unity.SkeletonGraphic>();
        }

        public void Pause()
        {
            skeletonGraphic.freeze = true;
        }

        public void Resume()
        {
            skeletonGraphic.freeze = false;
        }
    }
}
