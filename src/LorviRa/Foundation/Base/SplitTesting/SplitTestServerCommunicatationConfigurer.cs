/*
 * An asset that gives the split-test server communicator its server URL and registers itself with
 * the ConfigurationManager for that communicator type.
 */
using UnityEngine;

using DalreTor.HexaWord.Utility;

using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Unity.SplitTesting;

namespace LorviRa.Foundation.Base.SplitTesting
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/SplitTestServerCommunicatationConfigurer")]
    public class SplitTestServerCommunicatationConfigurer : ScriptableConfiguration,
                                                Configurer <UnitySplitTestServerCommunicator>
    {
        public string serverURL;
        
        public void Configure(UnitySplitTestServerCommunicator entity)
        {
            // The URL string is passed exactly as entered in the inspector.
            entity.SetServerURL(serverURL);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <UnitySplitTestServerCommunicator> (this);
        }
    }
}
