/*
 * Shows one item granted by a shop bundle as an amount label such as "3x" and an icon picked by
 * the item's runtime type. Currency uses the coin or gem sprite, power-ups and mega ingredients
 * use their own icon, and premium ingredients use their food image.
 */
using LorviRa.Data.Configuration;
using TelreTro;
using Shop;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.Shop.Resource
{
    public class ShopBundleGrantableItemIcon : Base
    {
        public Image icon;
        public LocalText amountLabel;

        [Header("Sprites")]
        public Sprite coinIcon;
        public Sprite gemIcon;

        public ShopBundleGrantableItemIcon Setup(GrantableItemInfo grantableItem)
        {
            amountLabel.SetText(grantableItem.amount + "x");
            var item = grantableItem.item;
            if (item is CurrencyItem)
            {
                // Currency types other than Gold and Gem leave the icon unchanged, and so do item
                // types that match no branch.
                if (item.As<CurrencyItem>().type == Currency.Type.Gold)
                {
                    icon.sprite = coinIcon;
                }
                else if (item.As<CurrencyItem>().type == Currency.Type.Gem)
                {
                    icon.sprite = gemIcon;
                }
            }
            else if (item is PowerUpConfig)
            {
                icon.sprite = item.As<PowerUpConfig>().icon;
            }
            else if (item is PremiumIngredientItem)
            {
                icon.sprite = item.As<PremiumIngredientItem>().food.image;
            }
            else if (item is MegaIngredientConfig)
            {
                icon.sprite = item.As<MegaIngredientConfig>().icon;
            }
            return this;
        }
    }
}
