/*
 * Places four corner RectTransforms around a rectangle given by its center and size, then shows
 * the object. Fullscreen puts all four on the origin.
 */
using UnityEngine;

public class Transparenter : MonoBehaviour
{
    public RectTransform NE, NW, SE, SW;

    public void EnableTransparent(Vector2 center, float width = 0, float height = 0)
    {
        // For center (0,0), width 100 and height 50, NE lands at (-50,25) and SW at (50,-25).
        NE.anchoredPosition = new Vector2(center.x - width / 2, center.y + height / 2);
        NW.anchoredPosition = new Vector2(center.x - width / 2, center.y - height / 2);
        SE.anchoredPosition = new Vector2(center.x + width / 2, center.y + height / 2);
        SW.anchoredPosition = new Vector2(center.x + width / 2, center.y - height / 2);
        gameObject.SetActive(true);
    }

    public void DisableTransparent()
    {
        gameObject.SetActive(false);
    }

    public void Fullscreen()
    {
        EnableTransparent(Vector2.zero);
    }

    public void OnClick()
    {
    }
}
