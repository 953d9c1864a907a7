/*
 * Loads balance configuration from the split-test server for the user's assigned cohort and
 * applies it through a new parsing manager. On a connection failure, the last config data held in
 * memory is parsed again if there is any. On success, or on failure, the stored callback is
 * invoked once parsing finishes or is skipped. The last data, and the config version parsed from
 * it, are kept so callers can read or set them.
 */
using System;
using LorviRa.Foundation.Base.Configuration;
using NiceJson;
using UnityEngine;

namespace LorviRa.Foundation.Base.SplitTesting
{
    public class RemoteBalanceManager : Service
    {
        private readonly ConfigurationManager configurationManager;
        private Action onDataInitializedCallback;

        public RemoteBalanceManager()
        {
            configurationManager = global::ServiceLocator.Find<ConfigurationManager>();
        }
        
        public JsonObject LastBalanceConfigData()
        {
            return lastBalanceConfigData;
        }

        public void SetLastBalanceConfigData(JsonObject balanceConfigData)
        {
            lastBalanceConfigData = balanceConfigData;
        }

        private JsonObject lastBalanceConfigData;

        /// <summary>
        /// The callback is kept in a field, so a second call made before the first one completes
        /// replaces it.
        /// </summary>
        public void InitializeServerData(Action onInitializedCallback)
        {
            onDataInitializedCallback = onInitializedCallback;
            ServiceLocator.Find<SplitTestServerCommunicator>().RequestBalanceConfig(
                ServiceLocator.Find<UserCohortAssignmentManager>().AssignedCohortVersion(), ParseConfigData,
                OnConnectionFailure);
        }

        private void OnConnectionFailure()
        {
            TryRestoreLastBalanceConfigData();
        }

        private void TryRestoreLastBalanceConfigData()
        {
            Debug.Log("TryRestoreLastBalanceConfigData");
            if (lastBalanceConfigData != null)
            {
                ParseConfigData(lastBalanceConfigData);
            }
            else
            {
                onDataInitializedCallback.Invoke();
            }
        }

        private int balanceConfigVersion;

        public void SetBalanceConfigVersion(int version)
        {
            balanceConfigVersion = version;
        }

        public int BalanceConfigVersion()
        {
            return balanceConfigVersion;
        }

        private void ParseConfigData(JsonObject configData)
        {
            // The data is stored before parsing, so the same data is available for a later restore
            // even if parsing logs errors.
            lastBalanceConfigData = configData;
            new RemoteBalanceParsingManager().Parse(configData, configurationManager, this);
            Debug.Log("Config Version: " + balanceConfigVersion);
            onDataInitializedCallback.Invoke();
        }
    }
}
