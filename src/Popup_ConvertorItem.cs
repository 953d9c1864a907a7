/*
 * Base popup that holds the UI references and the equip and upgrade-or-purchase actions that
 * derived convertor popups fill in and invoke.
 */
using UnityEngine;
using TelreTro;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class Popup_ConvertorItem : GameState
{
    public UpgradeConvertorInfoPresenter convertorInfoPresenter;
    public Image itemImage, lockImage;
    public LocalText lockMessage, costText;
    public Image currencyIconImage;
    public LocalText itemName;
    public Button purchaseButton, equipButton;

    protected Action equipItemAction, upgradeOrPurchaseItemAction;
}
