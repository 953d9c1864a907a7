/*
 * Asset describing a custom table: its kind, preview image, icon, shop price and a list of
 * attribute effects, each pairing an AttributeEffectEnum with an integer value.
 */
using System.Collections.Generic;
using UnityEngine;
using TelreTro;

[CreateAssetMenu(menuName = "Game/Custom Table")]
public class CustomTableConfig : ScriptableObject
{
    public CustomTableEnum type;
    [SpritePreview]
    public Sprite image;

    public Shop.Currency Price;
    public Sprite icon;
    public List<AttributeEffectClass> attributeEffect = new List<AttributeEffectClass>();
    [System.Serializable]
    public class AttributeEffectClass
    {
        public AttributeEffectEnum type;
        public int value;
    }
}
