/*
 * One entry in the item selector popup. Each public Setup method stores the item and two lambdas
 * that ask ConsumableInventory about stock, wrapping the item as a power-up or premium ingredient
 * consumable. The private Setup then shows either the stock count with the normal material, or an
 * empty label with the grayscale material, and fires the matching UnityEvent. Clicking an
 * out-of-stock item opens an on-demand purchase popup instead of selecting it.
 */
using System;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PvpSelectableItemIcon : MonoBehaviour
{
    public Image image;
    public LocalText stockNumberLabel;
    public UnityEvent onAvailable;
    public UnityEvent onNotAvailable;
    public UnityEvent onSelected;

    public ScriptableObject item;

    /// <summary>
    /// Both are chosen per item type by SetupPowerUp or SetupPremiumIngredient, and must be set
    /// before Setup, SetSelect or OnClick run.
    /// </summary>
    private Func<ScriptableObject, bool> IsAvailable;
    private Func<ScriptableObject, int> StockNumber;

    private System.Action<PvpSelectableItemIcon> callback;

    public PvpSelectableItemIcon SetupPowerUp(PowerUpConfig item)
    {
        this.item = item;
        image.sprite = item.image;
        IsAvailable = x => ServiceLocator.Find<ConsumableInventory>().Has(new ConsumablePowerUP(x as PowerUpConfig), 1);
        StockNumber = x => ServiceLocator.Find<ConsumableInventory>().GetStockNumber(new ConsumablePowerUP(x as PowerUpConfig));
        Setup();
        return this;
    }

    public PvpSelectableItemIcon SetupPremiumIngredient(FoodConfig item)
    {
        this.item = item;
        image.sprite = item.image;
        IsAvailable = x => ServiceLocator.Find<ConsumableInventory>().Has(new ConsumablePremiumIngredient(x as FoodConfig), 1);
        StockNumber = x => ServiceLocator.Find<ConsumableInventory>().GetStockNumber(new ConsumablePremiumIngredient(x as FoodConfig));
        Setup();
        return this;
    }

    public PvpSelectableItemIcon SetCallback(System.Action<PvpSelectableItemIcon> callback)
    {
        this.callback = callback;
        return this;
    }

    private void Setup()
    {
        if (IsAvailable(item))
        {
            ItemAvailable();
        }
        else
        {
            ItemNotAvailable();
        }
    }

    private void ItemAvailable()
    {
        stockNumberLabel.SetText(StockNumber(item).ToString());
        image.material = null;
        onAvailable.Invoke();
    }

    private void ItemNotAvailable()
    {
        stockNumberLabel.SetText(string.Empty);
        image.material = Base.gameManager.grayScaleMaterial;
        onNotAvailable.Invoke();
    }

    /// <summary>
    /// Selecting only fires onSelected. Deselecting re-runs Setup, so the icon returns to its
    /// available or not-available look and its stock label is refreshed.
    /// </summary>
    public void SetSelect(bool isSelected)
    {
        if (isSelected)
        {
            onSelected.Invoke();
        }
        else
        {
            Setup();
        }
    }

    public void OnClick()
    {
        // Stock is checked again at click time, so changes since setup are taken into account.
        if (IsAvailable(item))
        {
            callback(this);
        }
        else
        {
            // The first delegate refreshes the icon and then reports the click as a selection; the
            // second does nothing.
            Base.gameManager.OpenPopup<Popup_OnDemandPurchase>().Setup(item, () =>
            {
                Setup();
                callback(this);
            }, () =>
            {
            });
        }
    }
}
