/*
 * Rotates the map about its z axis within minAngle and maxVisibleAngle, either by horizontal drags
 * or by turning a given item to the top. Setup must run first: it caches the root Canvas used to
 * scale drag deltas and derives the visible limit from the last pin. currentAngle tracks the
 * target rotation.
 */
using DG.Tweening;
using TelreTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapRotation : Base, IDragHandler
{
        public float rotationSpeed;
        public float defaultAngle;
        public float minAngle;
        public float maxAngle;
        public float visibilityOffset;

        private Canvas canvas;
        private float currentAngle;
        private float maxVisibleAngle;

        public void Setup(RectTransform lastPinRect)
        {
                canvas = rectTransform.root.GetComponent<Canvas>();
                currentAngle = minAngle;

                if (lastPinRect == null)
                        maxVisibleAngle = maxAngle;
                else
                {
                        // Unsigned angle of the last pin from up plus the offset, capped at
                        // maxAngle; e.g. 40 + 10 with maxAngle 90 gives 50.
                        float lastPointAngle = Vector2.Angle(lastPinRect.localPosition, Vector2.up);
                        maxVisibleAngle = Mathf.Min(lastPointAngle + visibilityOffset, maxAngle);
                }
        }

        public void OnDrag(PointerEventData eventData)
        {
                // Dividing by the canvas scale makes speed work in canvas units; e.g. speed 0.5, a
                // 20 px drag to the right and scale 2 give -5 degrees.
                float angleDelta = -1f * rotationSpeed * (eventData.delta.x / canvas.scaleFactor);
                RotateMap(angleDelta);
        }

        public void RotateMapToItem(RectTransform itemRect, bool withAnimation = true)
        {
                Vector3 localPosition = transform.InverseTransformPoint(itemRect.position);
                // Angle that brings the item to the top of the map; currentAngle takes it at once,
                // even while the one-second tween is still running.
                float angle = Vector2.SignedAngle(localPosition, Vector2.up);
                angle = Mathf.Clamp(angle, minAngle, maxVisibleAngle);
                if (withAnimation)
                        rectTransform.DORotate(new Vector3(0, 0, angle), 1);
                else
                {
                        Vector3 dif = new Vector3(0, 0, angle) - rectTransform.eulerAngles;
                        rectTransform.Rotate(dif);
                }

                currentAngle = angle;
        }

        public void RotateMap(float angleDelta)
        {
                currentAngle = Mathf.Clamp(currentAngle + angleDelta, minAngle, maxVisibleAngle);
                rectTransform.Rotate(0f, 0f, (currentAngle - rectTransform.localEulerAngles.z));
        }

        public float CurrentAngle()
        {
                return currentAngle;
        }

        public float NormalizedRotation()
        {
                // Spans the full minAngle to maxAngle range, not the visible limit; e.g. min 0,
                // max 100 and current 25 give 0.25.
                return (currentAngle - minAngle) / (maxAngle - minAngle);
        }

}
