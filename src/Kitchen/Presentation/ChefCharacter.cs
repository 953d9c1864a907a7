/*
 * Applies a BodyAssembely to four UI Image slots and scales the whole body uniformly. Each slot is
 * sized to its sprite's pixel rect and takes the sprite's pivot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Kitchen.Presentation
{
    public class ChefCharacter : MonoBehaviour
    {
        public GameObject body;
        public Image torsoImageSlot;
        public Image leftHandSlotImage;
        public Image rightHandSlotImage;
        public Image headSlotImage;

        [System.Serializable]
        public struct BodyAssembely
        {
            public Sprite leftHand;
            public Sprite rightHand;
            public Sprite head;
            public Sprite torso;
        }

        public void Setup(BodyAssembely assembly, float scale) {
            body.GetRectTransform().localScale = Vector3.one * scale;
            SetPart(torsoImageSlot, assembly.torso);
            SetPart(leftHandSlotImage, assembly.leftHand);
            SetPart(rightHandSlotImage, assembly.rightHand);
            SetPart(headSlotImage, assembly.head);
        }

        void SetPart(Image slot, Sprite sprite) {
            // A null part leaves that slot's previous sprite, size and pivot untouched.
            if (sprite == null) return;
            slot.sprite = sprite;
            // Sprite.pivot is in pixels while RectTransform.pivot is normalized. For example,
            // pivot (32, 16) on a 64x64 rect gives (0.5, 0.25).
            var pivot = new Vector2(sprite.pivot.x / sprite.rect.width, sprite.pivot.y / sprite.rect.height);
            slot.rectTransform.sizeDelta = sprite.rect.size;
            slot.rectTransform.pivot = pivot;
        }
    }
}
