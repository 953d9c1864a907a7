/*
 * Renders one bundle in the shop: title, image, a row of granted-item icons cloned from a
 * template, the price with group separators, the currency sprite and an optional tag. The buy
 * button passes the stored bundle to the callback given in Setup, which in the resources popup
 * starts the purchase.
 */
using System;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using Shop;

namespace LorviRa.Presentation.Shop.Resource
{
    public class ShopBundleIcon : Base
    {
        public LocalText title;
        public Image icon;
        public RectTransform itemsContent;
        public ShopBundleGrantableItemIcon grantableItemPrefab;
        public LocalText priceLabel;
        public Image currencyIcon;
        [HideInInspector]
        public global::Shop.BundleShopItem data;
        Action<global::Shop.ShopItemConfig> callbackFunc;
        public Image itemTag;

        public ShopBundleIcon Setup(global::Shop.BundleShopItem bundleItem, Action<global::Shop.ShopItemConfig> callback, Sprite currencyIconSprite)
        {
            data = bundleItem;
            callbackFunc = callback;
            title.SetText(bundleItem.Description);
            icon.sprite = bundleItem.image;
            var grantableItems = bundleItem.items;
            foreach (var item in grantableItems)
            {
                grantableItemPrefab.Clone(itemsContent).Setup(item);
            }
            // "N0" formats the price with group separators and no decimals; for example, 12500
            // shows as 12,500 in an English culture.
            priceLabel.SetText(bundleItem.mainPrice.value.ToString("N0"));
            currencyIcon.sprite = currencyIconSprite;
            if (bundleItem.displayTag)
            {
                itemTag.sprite = bundleItem.itemTag;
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
