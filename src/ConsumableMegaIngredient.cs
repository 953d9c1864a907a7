/*
 * Wraps a MegaIngredientConfig as an inventory key. Equality compares the wrapped config with ==,
 * and the hash is the config id, so dictionary lookups depend on both agreeing.
 */
using UnityEngine;

public class ConsumableMegaIngredient : ConsumableType
{
    private MegaIngredientConfig megaIngredient;

    public ConsumableMegaIngredient(MegaIngredientConfig megaIngredient)
    {
        this.megaIngredient = megaIngredient;
    }

    public override bool Equals(object obj)
    {
        return obj != null && obj is ConsumableMegaIngredient &&
               (obj as ConsumableMegaIngredient).megaIngredient == megaIngredient;
    }

    public override int GetHashCode()
    {
        return megaIngredient.id;
    }

    public int GetId()
    {
        return megaIngredient.id;
    }

    public override string ToString()
    {
        // Gives the runtime type name and the English display name, which the inventory sends to
        // analytics.
        return string.Format("{0}:{1}", GetType(), megaIngredient.displayName_en);
    }
}
