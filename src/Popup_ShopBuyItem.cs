/*
 * Purchase confirmation for one convertor item. Setup fills in the name, art, price and currency
 * icon and stores the buy action, which Purchase_OnClick runs before closing the popup.
 */
using DG.Tweening;
using System;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ShopBuyItem : GameState
{
    public LocalText titleTxt;
    public LocalText discountTxt;
    public LocalText goldDescriptionTxt;
    public LocalText xpDescriptionTxt;
    public GameObject goldIcon;
    public GameObject xpIcon;

    public LocalText nameTxt;
    public LocalText priceTxt;
    public Image currencyImg;
    public Image artAsset;

    public Sprite gemSprite, coinSprite;

    private Action buyFunc;


    public void Setup(ConvertorItemConfig data, Action _buyFunc)
    {

        nameTxt.SetText(data.displayName);
        artAsset.sprite = data.icon;

        Sprite currencyIcon = null;

        // Only Gem prices use the gem sprite, and every other currency type shows the coin sprite.
        if (data.price.type == Shop.Currency.Type.Gem)
        {
            currencyIcon = gemSprite;
        }
        else
        {
            currencyIcon = coinSprite;
        }
        currencyImg.sprite = currencyIcon;

        // The price uses plain ToString, with no group separators.
        priceTxt.SetText(data.price.value.ToString());
        buyFunc = _buyFunc;

    }

    public void Purchase_OnClick()
    {
        buyFunc();
        Back();
    }
    public void Close_OnClick()
    {
        Back();
    }
}
