/*
 * Drives a fill bar by resizing an Image's width or height. The bar's size at the first value set
 * is taken as its full length. Values map onto that length above a fixed empty floor. SetMaxValue
 * must be called before SetAbsoluteValue, which divides by it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidingBar : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }
    public Image barImage;
    public Direction direction;
    public float relativeEmptyOffset; //0-1
    float maxValue;
    float initialLength = -1;

    public void SetMaxValue(float value)
    {
        maxValue = value;
    }

    public void SetAbsoluteValue(float value)
    {
        SetNormalizedValue(value / maxValue);
    }

    public void SetNormalizedValue(float value)
    {
        // The length is captured lazily, so whatever size the bar has at the first call counts as
        // full.
        if (initialLength < 0)
            InitializeInitialLength();

        value = Mathf.Clamp01(value);
        var delta = barImage.rectTransform.sizeDelta;
        // relativeEmptyOffset keeps a minimum share of the length even at zero. For example,
        // length 200, offset 0.1 and value 0.5 give 20 + 90 = 110.
        var length = (relativeEmptyOffset * initialLength)
                      + (initialLength * (1 - relativeEmptyOffset) * value);

        if (direction == Direction.Horizontal)
            delta.x = length;
        else
            delta.y = length;
        barImage.rectTransform.sizeDelta = delta;
    }

    void InitializeInitialLength()
    {
        if (initialLength > 0)
            return;

        if (direction == Direction.Horizontal)
            initialLength = barImage.rectTransform.sizeDelta.x;
        else
            initialLength = barImage.rectTransform.sizeDelta.y;
    }
}
