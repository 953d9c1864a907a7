/*
 * A ScriptableObject asset that fills the power-up database and the mega ingredient database from
 * lists set in the inspector. RegisterSelf registers it with the ConfigurationManager under both
 * types, and the matching Configure overload adds each list entry to the given database in list
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

using LorviRa.Foundation.Base;
using LorviRa.Game;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/ConsumableTypesDatabaseConfigurer")]
    public class ConsumableTypesDatabaseConfigurer : ScriptableConfiguration,
                                        Configurer <PowerUpsDatabase>,
                                        Configurer <MegaIngredientDatabase>
    {
        public List <PowerUpConfig> powerUps = new List <PowerUpConfig> ();
        public List <MegaIngredientConfig> megaIngredients = new List <MegaIngredientConfig> ();
        
        public void Configure(PowerUpsDatabase entity)
        {
            foreach(var powerUp in powerUps)
            {
                entity.Add(powerUp);
            }
        }

        public void Configure(MegaIngredientDatabase entity)
        {
            foreach(var ingredient in megaIngredients)
                entity.Add(ingredient);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            // Registering under both types lets a single asset answer both Configure overloads.
            manager.Register <PowerUpsDatabase> (this);
            manager.Register <MegaIngredientDatabase> (this);
        }
    }
}
