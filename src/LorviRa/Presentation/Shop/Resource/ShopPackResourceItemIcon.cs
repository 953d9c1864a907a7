/*
 * Renders one gem, coin or power-up pack in the shop: image, description, price with group
 * separators, currency sprite and an optional tag. Power-up packs move and resize the image to the
 * powerUpIcon placement. The buy button passes the stored item to the callback from Setup.
 */
using System;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using Shop;
using UnityEngine.Events;

namespace LorviRa.Presentation.Shop.Resource
{
    public class ShopPackResourceItemIcon : Base
    {
        public Image icon;
        public LocalText description;
        public LocalText priceLabel;
        public Image currencyIcon;
        public Image itemTag;
        [Space(10)]
        public IconPlacement powerUpIcon;
        [Space(10)]
        public UnityEvent onNotifAvailable;
        public UnityEvent onNotifConsumed;
        [HideInInspector]
        public global::Shop.ShopItemConfig data;
        Action<global::Shop.ShopItemConfig> callbackFunc;

        public ShopPackResourceItemIcon Setup(global::Shop.ShopItemConfig shopItem, Action<global::Shop.ShopItemConfig> callback, Sprite currencyIconSprite)
        {
            data = shopItem;
            callbackFunc = callback;
            icon.sprite = shopItem.image;
            // Only power-up items get the other placement. Other packs keep the prefab's icon
            // layout, and a reused instance is not reset.
            if (shopItem is PowerUpShopItem)
            {
                icon.rectTransform.localPosition = powerUpIcon.position;
                icon.rectTransform.sizeDelta = powerUpIcon.size;
            }
            description.SetText(shopItem.Description);
            priceLabel.SetText(shopItem.mainPrice.value.ToString("N0"));
            currencyIcon.sprite = currencyIconSprite;
            if (shopItem.displayTag)
            {
                itemTag.sprite = shopItem.itemTag;
                itemTag.gameObject.SetActive(true);
            }
            return this;
        }

        public void OnClickBuyButton()
        {
            callbackFunc(data);
        }
    }
}
