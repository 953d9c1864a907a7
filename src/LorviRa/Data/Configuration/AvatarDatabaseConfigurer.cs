/*
 * Asset that lists avatar configs and, once registered with the configuration manager for
 * AvatarDatabase, adds each of them to the database it is asked to configure. Because the database
 * keeps the first entry per id, the order of this list decides which avatar wins on a repeated id.
 */
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Unity.Configuration;
using System.Collections.Generic;
using UnityEngine;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/AvatarDatabaseConfigurer")]
    public class AvatarDatabaseConfigurer : ScriptableConfiguration, Configurer<AvatarDatabase>
    {
        public List<AvatarConfig> avatars = new List<AvatarConfig>();
        public void Configure(AvatarDatabase entity)
        {
            foreach (AvatarConfig avatar in avatars)
            {
                entity.Add(avatar);
            }
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<AvatarDatabase>(this);
        }
    }
}
