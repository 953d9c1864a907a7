/*
 * Wraps a premium-ingredient FoodConfig as an inventory key. Two wrappers of the same config are
 * equal and share a hash, so separately created wrappers reach the same count.
 */
using UnityEngine;

public class ConsumablePremiumIngredient : ConsumableType
{
    private FoodConfig premiumIngredient;

    public ConsumablePremiumIngredient(FoodConfig premiumIngredient)
    {
        this.premiumIngredient = premiumIngredient;
    }

    public override bool Equals(object obj)
    {
        return obj != null && obj is ConsumablePremiumIngredient &&
               (obj as ConsumablePremiumIngredient).premiumIngredient == premiumIngredient;
    }

    public override int GetHashCode()
    {
        return premiumIngredient.id;
    }

    public int GetId()
    {
        return premiumIngredient.id;
    }

    public override string ToString()
    {
        // Gives the runtime type name and the English display name, which show up in analytics
        // events.
        return string.Format("{0}:{1}", GetType(), premiumIngredient.displayName_en);
    }
}
