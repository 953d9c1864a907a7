/*
 * Power-up package config whose Apply grants the single linked GrantableItemInfo with the given
 * event type.
 */
using LorviRa;
using LorviRa.Game;
using UnityEngine;

namespace Shop
{
    [CreateAssetMenu(menuName = "Game/Shop/PowerUp Package")]
    public class PowerUpShopItem : ShopItemConfig, IShopHandler
    {
        [Space(10)]
        public GrantableItemInfo item;

        public override void Apply(string sinkAndSourceEventType)
        {
            item.Grant(sinkAndSourceEventType);
        }
    }
}
