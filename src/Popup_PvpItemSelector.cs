/*
 * A popup that lists power-ups or premium ingredients as icons, with at most one selected at a
 * time. The caller fills it with SetupPowerUp or SetupPremiumIngredient, passing the slot's
 * current item, and registers a callback. OnSubmit hands back the selected config, or null when
 * nothing is selected, and then closes the popup. The callback is only ever invoked from OnSubmit.
 */
using System.Collections.Generic;
using TelreTro;
using UnityEngine;

public class Popup_PvpItemSelector : GameState
{
    public PvpSelectableItemIcon pvpSelectItemPrefab;
    public Transform itemContainer;
    public LocalText description;

    private PvpSelectableItemIcon selected;

    private System.Action<ScriptableObject> callback;

    public Popup_PvpItemSelector SetupPowerUp(ICollection<PowerUpConfig> powerUps, PowerUpConfig currentSelected)
    {
        foreach (var item in powerUps)
        {
            var instance = Instantiate(pvpSelectItemPrefab, itemContainer, false)
               .SetupPowerUp(item)
               .SetCallback(OnClick);

            // A reference comparison against the slot's current item. A null currentSelected
            // leaves every icon unselected.
            if (item == currentSelected)
            {
                selected = instance;
                instance.SetSelect(true);
            }
        }
        return this;
    }

    public Popup_PvpItemSelector SetupPremiumIngredient(ICollection<FoodConfig> premiumIngredients, FoodConfig currentSelected)
    {
        foreach (var item in premiumIngredients)
        {
            var instance = Instantiate(pvpSelectItemPrefab, itemContainer, false)
               .SetupPremiumIngredient(item)
               .SetCallback(OnClick);

            if (item == currentSelected)
            {
                selected = instance;
                instance.SetSelect(true);
            }
        }
        return this;
    }

    public Popup_PvpItemSelector SetCallback(System.Action<ScriptableObject> callback)
    {
        this.callback = callback;
        return this;
    }

    /// <summary>
    /// Clicking the selected icon again turns it off and clears the description. Clicking another
    /// icon deselects the old one first and moves the selection there. The parameter shadows the
    /// field, hence this.selected.
    /// </summary>
    private void OnClick(PvpSelectableItemIcon selected)
    {
        if (this.selected == selected)
        { 
            this.selected.SetSelect(false);
            this.selected = null;
            description.SetText(string.Empty);
        }
        else
        {
            if (this.selected != null)
            {
                this.selected.SetSelect(false);
            }

            this.selected = selected;
            this.selected.SetSelect(true);
            description.SetText(GetDescription(this.selected.item));
        }
    }

    /// <summary>
    /// Power-ups show their Description and ingredients their DisplayName. Any other type yields an
    /// empty string.
    /// </summary>
    private string GetDescription(ScriptableObject item)
    {
        if (item is PowerUpConfig)
        {
            return item.As<PowerUpConfig>().Description;
        }
        else if (item is FoodConfig)
        {
            return item.As<FoodConfig>().DisplayName;
        }

        return string.Empty;
    }

    public void OnSubmit()
    {
        if (callback != null)
        {
            callback(selected == null ? null : selected.item);
        }
        Back();
    }
}
