/*
 * An asset that sets the Unity server connection's timeout from the inspector value and registers
 * itself for that connection type.
 */
using UnityEngine;

using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Unity.Server;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/ServerConnectionConfigurer")]
    public class ServerConnectionConfigurer : ScriptableConfiguration,
                                        Configurer <UnityServerConnection>
    {
        public float timeOut;
        public void Configure(UnityServerConnection entity)
        {
            entity.SetTimeOut(timeOut);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <UnityServerConnection> (this);
        }
    }
}
