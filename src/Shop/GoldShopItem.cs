/*
 * Gold package config that reports Gold as its resource type. TotalGold adds gold and bonusGold,
 * for example 500 plus 50 gives 550. Apply grants the separate amount field through the linked
 * CurrencyItem.
 */
using LorviRa;
using LorviRa.Game;
using TelreTro;
using UnityEngine;

namespace Shop
{
    [CreateAssetMenu(menuName = "Game/Shop/Gold Package")]
    public class GoldShopItem : ShopItemConfig
    {
        public int gold, bonusGold;
        public int TotalGold => gold + bonusGold;
        public override ResourceType Type => ResourceType.Gold;

        [Space(10)]
        public CurrencyItem item;
        public int amount;

        [Space(10)]
        [SerializeField] 
        string sku;
        public override string Sku => sku;

        public override void Apply(string sinkAndSourceEventType)
        {
            item.Grant(amount, sinkAndSourceEventType);
        }
    }
}
