using LorviRa.Game;
using TelreTro;
using UnityEngine;

namespace Shop
{
    [System.Serializable]
    public struct CurrencyIcons
    {
        public System.Collections.Generic.List<CurrecnyIcon> currecnyIcons;
        public Sprite IconFor(Currency.Type type)
        {
            // Find returns null when no entry matches the type, and reading .icon then throws.
            return currecnyIcons.Find((c) => c.type == type).icon;
        }
    }
    public abstract class ShopItemConfig : ScriptableObject, IShopHandler
    {
        public int id;

        /// <summary>
        /// farsi name of item
        /// </summary>
        [PersianPreview]
        public string displayName = string.Empty;

        /// <summary>
        /// english name of item
        /// </summary>
        public string displayName_en = string.Empty;

        public string DisplayName => LocalizationService.IsEnglish ? displayName_en : displayName;

        /// <summary>
        /// farsi description of item
        /// </summary>
        [PersianPreview]
        public string description = string.Empty;
        /// <summary>
        /// english description of item
        /// </summary>
        public string description_en = string.Empty;
        public string Description => LocalizationService.IsEnglish ? description_en : description;
        /// <summary>
        /// item image
        /// </summary>
        [SpritePreview]
        public Sprite image;

        /// <summary>
        /// base price before discount
        /// </summary>
        public Currency mainPrice;

        /// <summary>
        /// discount in percent
        /// </summary>
        public int discount;

        /// <summary>
        /// final price
        /// </summary>
        public int FinalPrice => mainPrice.value - mainPrice.value * discount / 100;

        // is there any tag
        public bool displayTag;

        public Sprite itemTag;

        // the resource type gained with this item
        public virtual ResourceType Type => ResourceType.None;
        public virtual string Sku => string.Empty;
        public virtual Currency.Type GetCurrencyType()
        {
            return mainPrice.type;
        }

        public virtual int GetPrice()
        {
            return FinalPrice;
        }

            // execulte generic shop item with unique behavior
        public abstract void Apply(string sinkAndSourceEventType);

    }

    [System.Serializable]
    public class Currency
    {
        [System.Serializable]
        public enum Type
        {
            RealMoney,
            Gem,
            Gold
        }
        public Type type;
        public int value;

        public ResourceType ResourceType()
        {
            // Every non-gem currency, RealMoney included, maps to Gold.
            return type == Type.Gem ? Shop.ResourceType.Gem : Shop.ResourceType.Gold;
        }

        public Currency()
        {

        }

        public Currency(Type type, int value)
        {
            this.type = type;
            this.value = value;
        }
    }
}
