/*
 * An asset that sets the level score controller's global tip modifier and premium ingredient
 * modifier. It registers itself with the ConfigurationManager for that controller type.
 */
using UnityEngine;

using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Game.Gameplay;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/LevelScoreControllerConfigurer")]
    public class LevelScoreControllerConfigurer : ScriptableConfiguration,
                                        Configurer <LevelScoreController>
    {
        public float globalTipModifier;
        public float globalPremiumIngredientModifier;

        public void Configure(LevelScoreController entity)
        {
            // Both values are passed on as set in the inspector.
            entity.SetTipModifier(globalTipModifier);
            entity.SetPremiumIngredientModidifer(globalPremiumIngredientModifier);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <LevelScoreController> (this);
        }
    }
}
