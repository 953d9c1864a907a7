using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag handle read by its owner each tick: isDragging while a drag runs, and position, the
/// pointer in the local space of this object's parent (the space of its anchored position).
/// </summary>
public class UIDragable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// A frozen handle starts no drag and ends one that is running.
    /// </summary>
    public bool freezed;

    [HideInInspector] public bool isDragging;
    [HideInInspector] public Vector2 position;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (freezed)
        {
            return;
        }
        isDragging = true;
        UpdatePosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        if (freezed)
        {
            isDragging = false;
            return;
        }
        UpdatePosition(eventData);
    }

    /// <summary>
    /// The last position stays readable after the drag, for the owner's drop check.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        UpdatePosition(eventData);
        isDragging = false;
    }

    private void UpdatePosition(PointerEventData eventData)
    {
        RectTransform parent = transform.parent as RectTransform;
        Vector2 localPoint;
        if (parent != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(
                parent, eventData.position, eventData.pressEventCamera, out localPoint))
        {
            position = localPoint;
        }
    }
}
