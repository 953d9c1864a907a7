/*
 * Gem package config that reports Gem as its resource type. gem and bonusGem add up in TotalGem,
 * for example 100 and 20 give 120. Apply grants the separate amount field through the linked
 * CurrencyItem.
 */
using System;
using UnityEngine;
using TelreTro;
using LorviRa;
using LorviRa.Game;

namespace Shop
{
    [CreateAssetMenu(menuName = "Game/Shop/Gem Package")]
    public class GemShopItem : ShopItemConfig, IShopHandler
    {
        public int gem, bonusGem;
        public int TotalGem => gem + bonusGem;
        public override ResourceType Type => ResourceType.Gem;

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
