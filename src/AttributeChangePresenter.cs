/*
 * Shows how one convertor attribute changes, either as a before and after pair or as a single
 * absolute value. Setup and SetupAsAbsolute each turn on one of the two groups, add a value label
 * made from the prefab registered for the attribute type, and set the heading from that type's
 * localization key. ValueInfoFor is the lookup both paths share.
 */
using System.Collections.Generic;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

public class AttributeChangePresenter : Base
{
    public GameObject comparisionValuesObject, absoluteValuesObject;
    public LocalText label;
    public Image icon;
    public RectTransform beforeChange, afterChange;
    public RectTransform absoulteValue;

    public LocalText timeLabel;
    public LocalText slotNumber;
    /// <summary>
    /// Maps each attribute type to its label prefab and localization key. Every type passed to
    /// Setup or SetupAsAbsolute needs an entry here.
    /// </summary>
    public List<TypeValueInfo> typeValueInfos;

    public AttributeChangePresenter Setup(ConvertorItemConfig.Attribute.Type type, float beforeValue, float afterValue)
    {
        comparisionValuesObject.SetActive(true);
        absoluteValuesObject.SetActive(false);

        AddValue(beforeChange, type, beforeValue);
        AddValue(afterChange, type, afterValue);
        label.SetText(LocalizationService.Get(ValueInfoFor(type).labelText));

        return this;
    }

    /// <summary>
    /// Each call instantiates a fresh copy of the type's prefab under the given container,
    /// formatted with default float formatting, so 1.5f shows as "1.5".
    /// </summary>
    private void AddValue(RectTransform parent, ConvertorItemConfig.Attribute.Type type, float value)
    {
        Instantiate(ValueInfoFor(type).textPrefab, parent, false).SetText(value.ToString());
    }

    /// <summary>
    /// A linear search that returns the first entry whose type matches. With no match, List.Find
    /// returns a default struct whose textPrefab is null and labelText is 0.
    /// </summary>
    private TypeValueInfo ValueInfoFor(ConvertorItemConfig.Attribute.Type type)
    {
        return typeValueInfos.Find((i) => i.type == type);
    }

    public AttributeChangePresenter SetupAsAbsolute(ConvertorItemConfig.Attribute.Type type, float value)
    {
        comparisionValuesObject.SetActive(false);
        absoluteValuesObject.SetActive(true);
        AddValue(absoulteValue, type, value);
        label.SetText(LocalizationService.Get(ValueInfoFor(type).labelText));
        return this;
    }

    private void AddTimeText(Transform parent, float value)
    {
        timeLabel.Clone<LocalText>(parent).SetText(value.ToString());
    }

    private void SetTimeChange(int beforeValue, int afterValue)
    {
        var beforeLabel = timeLabel.Clone<LocalText>(beforeChange);
        beforeLabel.SetText(beforeValue.ToString());
        beforeLabel.gameObject.SetActive(true);
        var afterLabel = timeLabel.Clone<LocalText>(afterChange);
        afterLabel.SetText(afterValue.ToString());
        afterLabel.gameObject.SetActive(true);
    }

    private void SetSlotNumber(int beforeValue, int afterValue)
    {
        var beforeLabel = slotNumber.Clone<LocalText>(beforeChange);
        beforeLabel.SetText(beforeValue.ToString());
        beforeLabel.gameObject.SetActive(true);
        var afterLabel = slotNumber.Clone<LocalText>(afterChange);
        afterLabel.SetText(afterValue.ToString());
        afterLabel.gameObject.SetActive(true);
    }

    public enum Type
    {
        SlotNumber,
        WorkingTime,
        BurningTime
    }

    [System.Serializable]
    public struct TypeValueInfo
    {
        public ConvertorItemConfig.Attribute.Type type;
        public LocalText textPrefab;
        public int labelText;
    }
}
