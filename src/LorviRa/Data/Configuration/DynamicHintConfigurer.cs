/*
 * An asset that passes a trigger time and the list of levels where dynamic hints are active to the
 * level's hint controller. It registers itself with the ConfigurationManager for that controller
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Unity.Configuration;

using LorviRa.Game.Gameplay.HintSystem;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/DynamicHintConfigurer")]
    public class DynamicHintConfigurer : ScriptableConfiguration,
                                        Configurer <LevelDynamicHintController>
    {
        public float idleDuration;
        public List <LevelConfig> activeStages;
        /// <summary>
        /// Defaults to 2 unless the asset sets another value.
        /// </summary>
        public float triggerTime = 2;

        public void Configure(LevelDynamicHintController entity)
        {
            entity.SetTriggerTime(triggerTime);
            entity.SetActiveStages(activeStages);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <LevelDynamicHintController> (this);
        }
    }
}
