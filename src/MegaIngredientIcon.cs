/*
 * Shows one required mega ingredient: its icon and a label of current stock against the required
 * number, for example 3/5. The stock is read from the consumable inventory once, at setup.
 */
using UnityEngine;
using TelreTro;
using LorviRa;
using UnityEngine.UI;
using LorviRa.Foundation;

public class MegaIngredientIcon : Base
{
    public Image icon;
    public LocalText label;

    public void Setup(MegaIngredientConfig megaIngredient, int requiredNumber)
    {
        icon.sprite = megaIngredient.icon;
        var amount = ServiceLocator.Find<ConsumableInventory>().GetStockNumber(new ConsumableMegaIngredient(megaIngredient));
        label.SetText(amount + "/" + requiredNumber);
    }
}
