/*
 * Caches the last remote balance configuration as a JSON string under one key. Load parses the
 * stored string with NiceJson and passes the result to the balance manager. Save writes only when
 * the manager holds a config object.
 */
using TelreTro;
using NiceJson;
using LorviRa.Foundation.Base.PersistentData;
using LorviRa.Foundation.Base.SplitTesting;

namespace LorviRa.Data.PersistentData
{
	public class ServerBalanceConfigInitializerPersistentLoader : PersistentDataLoader
	{
		private const string key = "BalanceConfigData";

		private RemoteBalanceManager balanceConfigInitializer;

		public ServerBalanceConfigInitializerPersistentLoader(RemoteBalanceManager balanceConfigInitializerImp)
		{
			balanceConfigInitializer = balanceConfigInitializerImp;
		}

		public void Load()
		{
			string savedConfigData = PlayerPrefsEx.GetString(key);

			if (savedConfigData != null)
			{
				// The as cast yields null when the parsed JSON is not an object.
				balanceConfigInitializer.SetLastBalanceConfigData(NiceJson.JsonNode.ParseJsonString(savedConfigData) as JsonObject);
			}
		}

		void PersistentDataLoader.Save()
		{
			JsonObject savedConfigData = balanceConfigInitializer.LastBalanceConfigData();

			if (savedConfigData != null)
			{
				PlayerPrefsEx.SetString(key, savedConfigData.ToJsonString());
			}	
		}
	}
}
