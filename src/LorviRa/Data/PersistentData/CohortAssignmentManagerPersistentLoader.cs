/*
 * Persists the user's assigned split-test cohort version to PlayerPrefsEx as JSON under one key.
 * Load reads the stored record back into the cohort manager, and Save writes the manager's current
 * version.
 */
using System;
using UnityEngine;
using TelreTro;
using LorviRa.Foundation.Base.PersistentData;
using LorviRa.Foundation.Base.SplitTesting;

namespace LorviRa.Data.PersistentData
{
	public class CohortAssignmentManagerPersistentLoader : PersistentDataLoader
	{
		[Serializable] public class CohortAssignmentData
		{
			public int cohortVersion = 0;
		}

		private const string key = "CohortData";

		private UserCohortAssignmentManager cohortManager;

		public CohortAssignmentManagerPersistentLoader(UserCohortAssignmentManager cohortManager)
		{
			this.cohortManager = cohortManager;
		}

		public void Load()
		{
			CohortAssignmentData loadingData = JsonUtility.FromJson<CohortAssignmentData>(PlayerPrefsEx.GetString(key));

			// A null parse result leaves the manager's cohort version unchanged.
			if (loadingData != null) {
				cohortManager.SetAssignedCohortVersion(loadingData.cohortVersion);
			}
		}
	
		/// <summary>
		/// Save is implemented explicitly, so it can only be called through a PersistentDataLoader
		/// reference.
		/// </summary>
		void PersistentDataLoader.Save() {
			CohortAssignmentData savingData = new CohortAssignmentData();

			savingData.cohortVersion = cohortManager.AssignedCohortVersion();

			PlayerPrefsEx.SetString(key, JsonUtility.ToJson(savingData));
		}
	}
}
