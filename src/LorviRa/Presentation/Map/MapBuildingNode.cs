/*
 * Switches a map building to its active look. Awake caches the Image and SkeletonGraphic on the
 * same object, and builds a material from the Spine/Skeleton shader only when a skeleton exists.
 * Activate clears the image's material, applies that skeleton material, unfreezes the skeleton and
 * loops its starting animation on track 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace LorviRa.Presentation.Map
{
    public class MapBuildingNode : MonoBehaviour
    {
        private Image image;
        private SkeletonGraphic skeletonGraphic;
        private Material skeletonGraphicActiveMaterial;

        private void Awake()
        {
            this.image = this.gameObject.GetComponent<Image>();
            this.skeletonGraphic = this.gameObject.GetComponent<SkeletonGraphic>();

            if (this.skeletonGraphic != null)
            {
                this.skeletonGraphicActiveMaterial = new Material(Shader.Find("Spine/Skeleton"));
            }
        }

        public void Activate()
        {
            if (this.image != null)
            {
                this.image.material = null;
            }

            if (this.skeletonGraphic != null)
            {
                this.skeletonGraphic.material = this.skeletonGraphicActiveMaterial;
                this.skeletonGraphic.freeze = false;

                this.skeletonGraphic.AnimationState.SetAnimation(0, this.skeletonGraphic.startingAnimation, true);
            }
        }
    }
}
