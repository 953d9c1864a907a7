using UnityEngine;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Server;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// useFakeServer makes Main register the fake communicator instead of the real one (Main finds
    /// this asset under the communicator's type); the canned replies go to the FakeServerConnection
    /// the fake communicator reads them from.
    /// </summary>
    [CreateAssetMenu(menuName = "LorviRa/Configuration/FakeServerCommunicationManagerConfigurer")]
    public class FakeServerCommunicationManagerConfigurer : ScriptableConfiguration,
                                                Configurer <FakeSplitTestServerCommunicator>,
                                                Configurer <FakeServerConnection>
    {
        public bool useFakeServer;
        public string cohortResponse;
        public string configsResponse;

        /// <summary>
        /// The communicator itself has nothing to set; its replies come from its connection.
        /// </summary>
        public void Configure(FakeSplitTestServerCommunicator entity)
        {
        }

        public void Configure(FakeServerConnection entity)
        {
            entity.cohortResponse = cohortResponse;
            entity.configsResponse = configsResponse;
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <FakeSplitTestServerCommunicator> (this);
            manager.Register <FakeServerConnection> (this);
        }
    }
}
