/*
 * Snaps a horizontal ScrollRect to whole child items, with one item per step of the normalized
 * position. Setup stores the highlight and snap callbacks and caches the ScrollRect; the other
 * members use both, so Setup must run first. Each move calls HighlightItem, which shifts current
 * to previous and reports both to onHighlight, and then SnapToItem, which tweens the scroll with
 * DOTween over 0.3 seconds and reports the index to onSnap. Dragging highlights the item nearest
 * the current position, and releasing snaps to it.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(ScrollRect))]
    [AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private float startScrollPosition;
        private int currentItemIndex;
        private int previousItemIndex;
        private ScrollRect scrollRect;
        private Action<int, int> onHighlight;
        private Action<int> onSnap;

        public void Setup(Action<int, int> highlightCallback, Action<int> snapCallback)
        {
            onHighlight = highlightCallback;
            onSnap = snapCallback;
            scrollRect = GetComponent<ScrollRect>();
            // Both indices start at -1, so the first highlight reports -1 as the previous index.
            previousItemIndex = -1;
            currentItemIndex = -1;

            scrollRect.content.transform.localPosition = Vector3.zero;
            HighlightItem(0);
            SnapToItem(0);
        }

        public void Reset()
        {
            HighlightItem(0);
            // Snaps to currentItemIndex, which HighlightItem has just set to 0.
            SnapToItem(currentItemIndex);
        }
        public void NextItem()
        {
            if (currentItemIndex < scrollRect.content.childCount - 1)
            {
                HighlightItem(currentItemIndex + 1);
                SnapToItem(currentItemIndex);
            }
        }

        public void PreviousItem()
        {
            if (currentItemIndex > 0)
            {
                HighlightItem(currentItemIndex - 1);
                SnapToItem(currentItemIndex);
            }
        }

        private void HighlightItem(int index)
        {
            previousItemIndex = currentItemIndex;
            currentItemIndex = index;
            onHighlight(currentItemIndex, previousItemIndex);
        }

        private void SnapToItem(int index)
        {
            // Item i of n children maps to position i/(n−1); with 5 children, item 2 maps to 0.5.
            scrollRect.DOHorizontalNormalizedPos((float)index / (float)(scrollRect.content.childCount - 1), 0.3f);
            onSnap(index);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            startScrollPosition = scrollRect.horizontalNormalizedPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Rounds to the nearest item: with 5 children and position 0.6, 0.6 × 4 = 2.4 gives
            // item 2. Positions outside 0–1 can give indices beyond the children, and those are
            // ignored.
            int currentIndex = Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition * (scrollRect.content.childCount - 1));

            if (currentIndex < 0 || currentIndex >= scrollRect.content.childCount)
            {
                return;
            }

            if (currentIndex != currentItemIndex)
            {
                HighlightItem(currentIndex);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Settles on whichever item the drag last highlighted.
            SnapToItem(currentItemIndex);
        }
    }
}
