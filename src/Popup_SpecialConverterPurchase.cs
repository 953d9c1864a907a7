/*
 * Purchase-or-equip dialog for a special convertor that reuses the inherited popup fields and
 * actions. Setup stores the item, its ConvertorData and the two actions, sets the currency icon
 * once, then ReSetup draws the buttons, lock and info panel from the item's current state. Equip
 * and purchase each run the caller's action and then redraw the same way.
 */
using DG.Tweening;
using UnityEngine;
using TelreTro;
using UnityEngine.UI;
using System;
using LorviRa;

public class Popup_SpecialConverterPurchase : Popup_ConvertorItem
{
    public Button closeButton;

    private Action callbackFunc;

    private SpecialConvertorItemConfig item;
    private ConvertorData convertorData;

    public Popup_SpecialConverterPurchase Setup(SpecialConvertorItemConfig item,
        ConvertorData convertor, Action equipItemAction, Action purchaseItemAction, Shop.CurrencyIcons currencyIcons)
    {
        this.item = item;
        this.convertorData = convertor;
        this.equipItemAction = equipItemAction;
        this.upgradeOrPurchaseItemAction = purchaseItemAction;
        this.currencyIconImage.sprite = currencyIcons.IconFor(item.price.type);

        ReSetup();

        return this;
    }

    private void Info_OnClick(ConvertorConfig data)
    {
        ConvertorData tempConvertorData = gameManager.inventoryModel.GetConvertorData(data);
    }

    public void Close_OnClick()
    {
        // This calls base.Back directly, which skips the override's tutorial guard, and reports a
        // ButtonPressed tutorial condition after closing.
        AnalyticsManager.SendShopItemEventAdjust(AnalyticsEventType.ShopItemSelectBack, null, null, item.displayName_en);
        base.Back();
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, closeButton.tag, gameManager.TutorialSequenceNumber);
    }

    public override void Back()
    {
        AnalyticsManager.SendShopItemEventAdjust(AnalyticsEventType.ShopItemSelectBack, null, null, item.displayName_en);
        if (gameManager.GetPopupInstance<Popup_Tutorial>() != null)
        {
            return;
        }
        base.Back();

    }

    public void EquipItem()
    {
        equipItemAction();
        ReSetup();
    }

    public void PurchaseItem()
    {
        upgradeOrPurchaseItemAction();
        ReSetup();
    }

    /// <summary>
    /// An owned item shows only the equip button and an unowned one only the purchase button. While
    /// the item is unavailable, purchase stays disabled and the lock shows.
    /// </summary>
    private void ReSetup()
    {
        purchaseButton.gameObject.SetActive(!item.IsOwned());
        purchaseButton.interactable = item.IsAvailable();

        equipButton.gameObject.SetActive(item.IsOwned());
        equipButton.interactable = !item.IsEquiped();

        lockImage.gameObject.SetActive(!item.IsAvailable());
        lockMessage.gameObject.SetActive(!item.IsAvailable());
        lockMessage.SetFormatetText(item.minRequiredStage.levelIndex);

        costText.SetText(item.price.value.ToString());
        itemName.SetText(item.DisplayName);
        itemImage.sprite = item.icon;

        // The info panel compares this item with whatever is equipped now.
        convertorInfoPresenter.Setup(item, convertorData.CurrentEquipedItem());
    }
}
