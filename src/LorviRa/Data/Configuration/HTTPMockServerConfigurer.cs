/*
 * An asset that loads its list of request mocks into the HttpMock. Configure adds each mock in
 * list order, and RegisterSelf registers the asset for the HttpMock type.
 */
using System.Collections.Generic;
using UnityEngine;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/HTTPMockServerConfigurer")]
    public class HTTPMockServerConfigurer : ScriptableConfiguration,
                                            Configurer <Network.HttpMock>
    {
        public List <Network.HttpMock.RequestMockData> mocks;

        public void Configure(Network.HttpMock entity)
        {
            mocks.ForEach(m => entity.AddMock(m));
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <Network.HttpMock> (this);
        }
    }
}
