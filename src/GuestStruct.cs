/*
 * A plain holder that pairs a UI Image slot with a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuestStruct
{
    public Image slot;
    public Sprite sprite;

    public GuestStruct()
    {

    }
}
