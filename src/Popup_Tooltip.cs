/*
 * Places the tooltip content at a given position and sizes the text and its background to fit the
 * message height.
 */
using UnityEngine;
using UnityEngine.UI;
using TelreTro;

public class Popup_Tooltip : GameState
{
    public RectTransform content;
    public Image container;
    public LocalText text;

    public Popup_Tooltip Setup(Vector3 position, string message)
    {
        content.position = position;
        text.SetText(message);
        // Adds 20 of padding to the text and 15 more to the container. For example, a preferred
        // height of 40 gives text 60 and container 75.
        var height = text.target.preferredHeight + 20;
        container.rectTransform.SetAnchordHeight(height+15);
        text.rectTransform.SetAnchordHeight(height);
        return this;
    }
}
