/*
 * Stores the daily reward manager's last reward time and both reward indices as one JSON record
 * under the key. Load restores them when a record parses, and Save snapshots the manager's current
 * values.
 */
using UnityEngine;
using System;
using TelreTro;

using LorviRa.Foundation.Base.PersistentData;
using LorviRa.Game.DailyRewardManagement.Base;

namespace LorviRa.Data.PersistentData {

	public class DailyRewardManagementPersistentLoader : PersistentDataLoader {

		[Serializable] private class Data {
			public long lastRewardDate;
			public int currentRewardCollectionIndex;
			public int currentRewardIndex;
		}

		public const string key = "DailyReward";

		private DailyRewardManager rewardManager;

		public DailyRewardManagementPersistentLoader(DailyRewardManager rewardManager) {
			this.rewardManager = rewardManager;
		}

		public void Load() {

			Data data = JsonUtility.FromJson<Data>(PlayerPrefsEx.GetString(key));

			// A null parse result leaves the manager's state unchanged.
			if(data != null) {

				// The time is stored as its ToBinary long, so FromBinary restores both the value
				// and its DateTimeKind.
				rewardManager.SetLastRewardDate(DateTime.FromBinary(data.lastRewardDate));
				rewardManager.SetCurrentRewardIndexs(data.currentRewardCollectionIndex, data.currentRewardIndex);
			}
		}

		public void Save() {

			Data data = new Data();

			data.lastRewardDate = rewardManager.LastRewardDate().ToBinary();
			data.currentRewardCollectionIndex = rewardManager.CurrentRewardCollectionIndex();
			data.currentRewardIndex = rewardManager.CurrentRewardIndex();

			PlayerPrefsEx.SetString(key, JsonUtility.ToJson(data));
		}
	}

}
