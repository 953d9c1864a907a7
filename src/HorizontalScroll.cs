/*
 * Pages a ScrollRect's items panel left and right with two buttons, one item width plus offset per
 * click. Start wires the buttons and collects the panel's children. ReloadData resets the panel to
 * x = 0 whenever Update sees the child count change. Each click updates the target itemsPos and
 * restarts DragingLerp, which eases the panel toward it until it is within 0.2 units.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollRect))]
[AddComponentMenu("UI/Extensions/Horizontal Scroll")]
public class HorizontalScroll : MonoBehaviour
{

    public List<RectTransform> items   = new List<RectTransform>();
    [Range(0, 10)]
    public float dragSpeed             = 5;
    public float offset;
    public RectTransform itemsPanel, parentWithMask;
    public Button leftBtn, rightBtn;
    private float itemsWidth, itemsCount;
    private float itemsPos;

    public enum Direction
    {
        Left,
        Right
    }
    void Start()
    {
        leftBtn.onClick.AddListener(() => LeftDrag_OnClick());
        rightBtn.onClick.AddListener(() => RightDrag_OnClick());
        foreach (RectTransform item in itemsPanel)
        {
            items.Add(item);
        }
        ReloadData();
        // Needs at least two children under itemsPanel, since it reads items[1].
        Debug.Log(items[1].anchoredPosition.x - items[0].anchoredPosition.x);
    }
    void Update() {
        if (itemsCount != itemsPanel.childCount)
            ReloadData();
    }
    /// <summary>
    /// Update the values width, count and the position values of the itemsPanel.
    /// </summary>

    private void ReloadData() {
        itemsCount = itemsPanel.childCount;
        itemsWidth = itemsPanel.sizeDelta.x;
        StopAllCoroutines();
        itemsPanel.anchoredPosition = new Vector2(0, itemsPanel.anchoredPosition.y);
        itemsPos = 0;
    }
    private void LeftDrag_OnClick() {
        // The step is the panel width split evenly; for example, 600 wide with 3 children gives
        // 200.
        float boundry = itemsWidth / itemsCount;
        // The leftmost allowed position is minus the panel's excess over the mask; for example,
        // 600 minus 250 gives -350.
        float parentWidth = (itemsWidth - parentWithMask.sizeDelta.x) * -1;
        if (itemsPos > parentWidth) {
            itemsPos -= boundry + offset;
            StopAllCoroutines();
            StartCoroutine(DragingLerp(itemsPanel, itemsPos, Direction.Left));
        }
        print(itemsPos);
    }
    private void RightDrag_OnClick() {
        float boundry = itemsWidth / itemsCount;
        // Moving right is allowed only while itemsPos is below -3, that is, while the panel is not
        // back near its start.
        if (itemsPos < -3) {
            itemsPos += boundry + offset;
            StopAllCoroutines();
            StartCoroutine(DragingLerp(itemsPanel, itemsPos, Direction.Right));
        }
        print(itemsPos);
    }

    /// <summary>
    /// Use to positioning the content items in a smooth time with lerp.
    /// </summary>
    private IEnumerator DragingLerp(RectTransform rect, float target, Direction dir)
    {
        float origin = rect.anchoredPosition.x;
        while (true)
        {

            // Lerping from the current position moves a fraction deltaTime*dragSpeed of the
            // remaining distance each frame, so the motion slows near the target.
            float curPos = Mathf.Lerp(rect.anchoredPosition.x, target, Time.deltaTime * dragSpeed);
            print(curPos);
            rect.anchoredPosition = new Vector2(curPos, itemsPanel.anchoredPosition.y);
            yield return new WaitForEndOfFrame();

            float dis = 0;
            if (dir == Direction.Right) {
                dis = target - rect.anchoredPosition.x;
            }
            else
            {
                dis = rect.anchoredPosition.x - target;
            }

            if (dis <= 0.2f)
            {
                break;
            }
        }
    }
}
