/*
 * Scriptable-object configs that each build a KitchenDailyReward at runtime through ToDailyReward.
 * The leaf configs wrap a converter item or a currency amount. The composite config converts each
 * of its sub-configs and adds them, in list order, to either a collection reward or a fallbackable
 * reward, depending on its type. Because a composite's sub-configs may themselves be composites,
 * nested configs build nested reward trees.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorviRa.Game.DailyRewardManagement;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/DailyRewards/Composite")]
    public class CompositeDailyRewardConfig : DailyRewardConfig
    {
        public enum Type
        {
            Collection,
            Fallbackable
        }
        public Type type;
        public List<DailyRewardConfig> subRewards;
        /// <summary>
        /// An enum value outside the two cases yields null rather than a reward.
        /// </summary>
        public override KitchenDailyReward ToDailyReward()
        {
            switch (type)
            {
                case Type.Fallbackable:
                    return CreateFallbackable(subRewards);
                case Type.Collection:
                    return CreateCollection(subRewards);
                default:
                    return null;
            }
        }

        KitchenDailyReward CreateCollection(List<DailyRewardConfig> rewards)
        {
            var composite = new CompositeCollectionDailyReward();
            // Sub-configs are converted again on every call, so each call produces new reward
            // objects. A null subRewards list makes ForEach throw.
            rewards.ForEach(r => composite.AddReward(r.ToDailyReward()));
            return composite;
        }

        KitchenDailyReward CreateFallbackable(List<DailyRewardConfig> rewards)
        {
            var composite = new FallbackableDailyReward();
            rewards.ForEach(r => composite.AddReward(r.ToDailyReward()));
            return composite;
        }
    }

    [CreateAssetMenu(menuName = "LorviRa/Configuration/DailyRewards/ConverterItem")]
    public class ConvertorItemDailyRewardConfig : DailyRewardConfig
    {
        public ConvertorItemConfig converterItem;
        public override KitchenDailyReward ToDailyReward()
        {
            return new ConverterItemDailyReward(converterItem);
        }
    }

    [CreateAssetMenu(menuName = "LorviRa/Configuration/DailyRewards/Currency")]
    public class CurrencyDailyRewardConfig : DailyRewardConfig
    {
        public Shop.Currency.Type currencyType;
        public int amount = 0;
        public override KitchenDailyReward ToDailyReward()
        {
            // The currency is built from the field values at call time, so later edits to the
            // asset change later rewards. amount defaults to 0.
            return new CurrencyDailyReward(new Shop.Currency { type = currencyType, value = amount });
        }
    }

    /// <summary>
    /// Base type for all reward configs; each subclass decides which concrete reward class
    /// ToDailyReward creates.
    /// </summary>
    public abstract class DailyRewardConfig : ScriptableObject
    {
        public abstract KitchenDailyReward ToDailyReward();
    }
}
