/*
 * Fills a list of attribute rows for a convertor item, optionally compared with another item.
 * Setup clears the old rows and adds one row for each attribute of currentItem, either as a change
 * row or as a plain value row.
 */
using TelreTro;
using UnityEngine;

public class UpgradeConvertorInfoPresenter : Base
{
    public RectTransform attributeChanges;
    public AttributeChangePresenter attributeChangePrefab;

    public UpgradeConvertorInfoPresenter Setup(ConvertorItemConfig currentItem, ConvertorItemConfig comparisonItem)
    {
        SetupAttributes(currentItem, comparisonItem);
        return this;
    }

    void SetupAttributes(ConvertorItemConfig currentItem, ConvertorItemConfig comparisonItem)
    {
        attributeChanges.RemoveChildren();
        // With no comparison item, every attribute is shown as an absolute value.
        if (comparisonItem == null)
        {
            foreach (var attribute in currentItem.attributes)
            {
                attributeChangePrefab.Clone<AttributeChangePresenter>(attributeChanges).SetupAsAbsolute(attribute.type, ValueOf(attribute));
            }
        }
        else
        {
            foreach (var attribute in currentItem.attributes)
            {
                // A change row, from the comparison value to the current value, appears only when
                // the comparison item has the attribute with a different value. Attributes found
                // only on the comparison item are not listed.
                if (comparisonItem.HasAttribute(attribute.type) && comparisonItem.AttributeValue(attribute.type) != attribute.value)
                {
                    attributeChangePrefab.Clone<AttributeChangePresenter>(attributeChanges).Setup(attribute.type,
                        ValueOf(comparisonItem.AttributeFor(attribute.type)),
                        ValueOf(attribute)
                        );
                }
                else
                {
                    attributeChangePrefab.Clone<AttributeChangePresenter>(attributeChanges).SetupAsAbsolute(attribute.type, ValueOf(attribute));
                }
            }
        }
    }

    float ValueOf(ConvertorItemConfig.Attribute attribute)
    {
        switch (attribute.type)
        {
            case ConvertorItemConfig.Attribute.Type.GoldModifer:
            case ConvertorItemConfig.Attribute.Type.XPModifier:
                // Gold and XP modifiers are multipliers shown as a percent change, so 1.25 gives
                // 25 and 0.9 gives -10.
                return Mathf.Round(attribute.value * 100 - 100);
            default:
                return attribute.value;
        }
    }
}
