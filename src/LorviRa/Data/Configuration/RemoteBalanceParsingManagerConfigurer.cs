/*
 * An asset that registers remote balance parsers with the parsing manager. Each entry stores a
 * type name, and Configure creates an instance of that type by reflection and passes it to
 * Register in list order.
 */
using System.Collections.Generic;
using UnityEngine;

using DalreTor.HexaWord.Utility;

using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.SplitTesting;
using LorviRa.Foundation.Unity.Configuration;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/RemoteBalanceParsingManagerConfigurer")]
    public class RemoteBalanceParsingManagerConfigurer : ScriptableConfiguration,
                                            Configurer <RemoteBalanceParsingManager>
    {
        [System.Serializable]
        public struct ParserType
        {
            [Type (typeof(RemoteBalanceParser))]
            public string parserType;

            /// <summary>
            /// Type.GetType returns null for a name it cannot resolve, which makes CreateInstance
            /// throw. The type also needs a public parameterless constructor. A type that is not a
            /// RemoteBalanceParser becomes null through the as cast.
            /// </summary>
            public RemoteBalanceParser Parser()
                => System.Activator.CreateInstance(System.Type.GetType(parserType)) as RemoteBalanceParser;
        }
        
        public List <ParserType> parsers;
        public void Configure(RemoteBalanceParsingManager entity)
        {
            foreach(var parserType in parsers)
            {
                entity.Register(parserType.Parser());
            }
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <RemoteBalanceParsingManager> (this);
        }
    }
}
