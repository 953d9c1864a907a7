/*
 * Mega ingredient package config that reports MegaIngredient as its resource type. When applied,
 * it grants through the single GrantableItemInfo item with the given event type. Each
 * MegaIngredientResource pairs an ingredient config with a count. Sku is not overridden, so the
 * base empty string is returned.
 */
using System;
using System.Collections.Generic;
using LorviRa;
using LorviRa.Game;
using TelreTro;
using UnityEngine;

namespace Shop
{
	[CreateAssetMenu(menuName = "Game/Shop/Mega Ingredient Package")]
	public class MegaIngredientShopItem : ShopItemConfig
    {
        [Serializable] public class MegaIngredientResource
        {
            public MegaIngredientConfig megaIngredient;
            public int number;
        }

        public List<MegaIngredientResource> megaIngredients;

        public override ResourceType Type => ResourceType.MegaIngredient;

        [Space(10)]
        public GrantableItemInfo item;

        public override void Apply(string sinkAndSourceEventType)
        {
            item.Grant(sinkAndSourceEventType);
        }
    }
}
