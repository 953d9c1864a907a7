using UnityEngine;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// useFakeServer makes Main register the fake communicator instead of the real one; the
    /// canned replies are handed to it as they are.
    /// </summary>
    [CreateAssetMenu(menuName = "LorviRa/Configuration/FakeServerCommunicationManagerConfigurer")]
    public class FakeServerCommunicationManagerConfigurer : ScriptableConfiguration,
                                                Configurer <FakeSplitTestServerCommunicator>
    {
        public bool useFakeServer;
        public string cohortResponse;
        public string configsResponse;

        public void Configure(FakeSplitTestServerCommunicator entity)
        {
            entity.cohortResponse = cohortResponse;
            entity.configsResponse = configsResponse;
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <FakeSplitTestServerCommunicator> (this);
        }
    }
}
