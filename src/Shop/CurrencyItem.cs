/*
 * Grantable asset for one currency type. Grant adds the amount to the kitchen totals through
 * KitchenManager, and OwnedAmount reads the player's gems for Gem and coins for every other type.
 */
using System;
using TelreTro;
using UnityEngine;

namespace Shop
{
    [CreateAssetMenu(menuName = "Game/Shop/Currency Item")]
    public class CurrencyItem : ScriptableObject, LorviRa.Game.GrantableType
    {
        public Currency.Type type;

        public void Grant(int amount, string sinkAndSourceEventType)
        {
            KitchenManager.AddCurrency(new Currency(type, amount), sinkAndSourceEventType);
        }

        public int OwnedAmount()
        {
            return type == Currency.Type.Gem ? Base.gameManager.player.totalGems : Base.gameManager.player.totalCoins;
        }
    }
}
