/*
 * Sets the food sprite of a convertor display slot and returns itself for chaining.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameConvertorDisplayContent : Base
{
    public Image foodImage;

    public InGameConvertorDisplayContent Setup(Sprite sprite, float imageSize)
    {
        foodImage.sprite = sprite;
        
        return this;
    }
}
