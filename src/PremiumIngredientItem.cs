/*
 * An asset that grants and counts premium ingredients for one food. It wraps the food in a
 * ConsumablePremiumIngredient and passes it to the ConsumableInventory service, which holds the
 * actual stock.
 */
using LorviRa.Game;
using TelreTro;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Premium Ingredient Item")]
public class PremiumIngredientItem : ScriptableObject, GrantableType
{
    public FoodConfig food;

    [PersianPreview] public string description = string.Empty;
    public string description_en = string.Empty;
    /// <summary>
    /// Returns description_en when English is active and description otherwise; both default to
    /// empty strings.
    /// </summary>
    public string Description { get { return LocalizationService.IsEnglish ? description_en : description; } }

    public void Grant(int amount, string sinkAndSourceEventType = "")
    {
        ServiceLocator.Find<ConsumableInventory>().Add(new ConsumablePremiumIngredient(food), amount,
                                                       sinkAndSourceEventType);
    }

    public int OwnedAmount()
    {
        return ServiceLocator.Find<ConsumableInventory>().GetStockNumber(new ConsumablePremiumIngredient(food));
    }
}
