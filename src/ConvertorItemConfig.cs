/*
 * Editor asset for one converter item: id, brand, converter type, unlock requirements, price,
 * Spine art for two states and a list of attributes. Setup must run first to build the type-keyed
 * map that AttributeValue, HasAttribute and AttributeFor read. Ownership, equip and availability
 * queries are passed on to KitchenManager.inventory.
 */
using System;
using System.Collections.Generic;
using TelreTro;
using Spine.Unity;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Items/Convertor Item/Normal")]
public class ConvertorItemConfig : ScriptableObject
{
    public int id;
    public Sprite icon;
    public Brand brand;
    public ConvertorConfig.Type type = ConvertorConfig.Type.BBQ;

    [PersianPreview] public string displayName = string.Empty;

    public string displayName_en = string.Empty;

    public int minRequiredUserLevel = 1;
    /// <summary>
    /// Its levelIndex is compared with the highest unlocked level to decide availability.
    /// </summary>
    public LevelConfig minRequiredStage;

    public Shop.Currency price;
    public SpineArtAsset artAssetState_1;
    public SpineArtAsset artAssetState_2;
    public int shopIndex;

    public List<Attribute> attributes;
    private Dictionary<Attribute.Type, Attribute> attributesMap;

    public string DisplayName => LocalizationService.IsEnglish ? displayName_en : displayName;

    public void Setup()
    {
        InitialAttributesMap();
    }

    public bool IsFree()
    {
        return price.value == 0;
    }

    public bool IsAvailable()
    {
        return KitchenManager.inventory.IsItemAvailable(this);
    }

    public bool IsEquiped()
    {
        return KitchenManager.inventory.IsItemEquipped(this);
    }

    public bool IsOwned()
    {
        return KitchenManager.inventory.IsItemOwned(this);
    }

    public float AttributeValue(Attribute.Type type)
    {
        // The map is null until Setup runs; a type absent from it yields 1.0.
        if (attributesMap.ContainsKey(type))
            return attributesMap[type].value;

        return 1.0f;
    }

    private void InitialAttributesMap()
    {
        attributesMap = new Dictionary<Attribute.Type, Attribute>();
        // Dictionary.Add throws on a repeated type, so each attribute type may appear only once in
        // the list.
        foreach (var attribute in attributes)
            attributesMap.Add(attribute.type, attribute);
    }

    public bool HasAttribute(Attribute.Type type)
    {
        return attributesMap.ContainsKey(type);
    }

    public Attribute AttributeFor(Attribute.Type type)
    {
        // Throws KeyNotFoundException for an absent type; check HasAttribute first.
        return attributesMap[type];
    }

    [Serializable]
    public struct Attribute
    {
        public Type type;
        public float value;

        public enum Type
        {
            WorkingTime,
            BurningTime,
            Slots,
            GoldModifer,
            XPModifier,
            LikeModifier
        }
    }

    [Serializable]
    public class SpineArtAsset
    {
        public SkeletonDataAsset artAsset;
        public Material skeletonMaterial;
    }
}
