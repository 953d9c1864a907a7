/*
 * Sets the tooltip text and widens both the container and the text to the text's preferred width
 * plus 20.
 */
using UnityEngine;
using UnityEngine.UI;
using TelreTro;

public class Tooltip : Base
{
    public Image container;
    public LocalText tooltip;

    public Tooltip Setup(string text)
    {         
        tooltip.SetText(text);
        var width = tooltip.target.preferredWidth + 20;
        container.rectTransform.SetAnchordWidth(width);
        tooltip.rectTransform.SetAnchordWidth(width);
        return this;
    }
}
