/*
 * An asset that hands the list of loading-screen hint strings to the hint handler and registers
 * itself for that handler type.
 */
using System.Collections.Generic;
using UnityEngine;

using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Presentation;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/LoadingScreenHintConfigurer")]
    public class LoadingScreenHintConfigurer : ScriptableConfiguration,
                                        Configurer <LoadingScreenHintHandler>
    {
        [TelreTro.PersianPreview]
        public List <string> hints;

        public void Configure(LoadingScreenHintHandler entity)
        {
            entity.SetHints(hints);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <LoadingScreenHintHandler> (this);
        }
    }
}
