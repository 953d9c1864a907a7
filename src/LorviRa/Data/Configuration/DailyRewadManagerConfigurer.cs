/*
 * An asset that configures the daily reward manager. Configure sets the hour offset for day
 * availability, then turns each RewardCollectionConfig into a DailyRewardCollection by calling
 * ToDailyReward on every reward config. It adds those collections in list order. RegisterSelf
 * registers it for the manager type.
 */
using System.Collections.Generic;
using UnityEngine;

using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;

using DailyRewardManagement = LorviRa.Game.DailyRewardManagement.Base;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/DailyRewadManagerConfigurer")]
    public class DailyRewadManagerConfigurer : ScriptableConfiguration,
                                                Configurer <DailyRewardManagement.DailyRewardManager>
    {
        [System.Serializable]
        public class RewardCollectionConfig
        {
            public List <DailyRewardConfig> rewards;

            /// <summary>
            /// Builds a new collection on each call, so running Configure twice adds separate
            /// collection objects.
            /// </summary>
            public DailyRewardManagement.DailyRewardCollection ToRewardCollection()
            {
                var collection = new DailyRewardManagement.DailyRewardCollection();

                rewards.ForEach(r => collection.Add(r.ToDailyReward()));

                return collection;
            }
        }

        public int dayAvailabilityHourOffset;
        public List <RewardCollectionConfig> rewardCollections;

        public void Configure(DailyRewardManagement.DailyRewardManager entity)
        {
            entity.SetDayAvailabilityHourOffset(dayAvailabilityHourOffset);
            rewardCollections.ForEach(c => entity.AddRewardCollection(c.ToRewardCollection()));
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <DailyRewardManagement.DailyRewardManager> (this);
        }
    }
}
