/*
 * Asset that lists league configs and, once registered with the configuration manager for
 * LeagueDatabase, adds each of them to the database it is asked to configure. A repeated id is
 * dropped by the database, so the earlier entry in this list wins.
 */
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Unity.Configuration;
using System.Collections.Generic;
using UnityEngine;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/LeagueDatabaseConfigurer")]
    public class LeagueDatabaseConfigurer : ScriptableConfiguration, Configurer<LeagueDatabase>
    {
        public List<LeagueConfig> platforms = new List<LeagueConfig>();
        public void Configure(LeagueDatabase entity)
        {
            foreach (LeagueConfig platform in platforms)
            {
                entity.Add(platform);
            }
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<LeagueDatabase>(this);
        }
    }
}
