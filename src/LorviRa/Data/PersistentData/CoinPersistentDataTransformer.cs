/*
 * Save migration step that reads the stored profile JSON, adds 100 to its coin total, and writes
 * it back under the same key.
 */
using UnityEngine;
using TelreTro;
using LorviRa.Foundation.Base.PersistentDataTransformation;

namespace LorviRa.Data.PersistentData
{
	public class CoinPersistentDataTransformer : PersistentDataTransformer
	{
		public CoinPersistentDataTransformer() { }

		public void Transform()
		{
			string profileSaveData= PlayerPrefsEx.GetString("profile",string.Empty);
			Profile.ProfileVer3 profile = JsonUtility.FromJson<Profile.ProfileVer3>(profileSaveData);

			profile.totalCoin += 100;

			PlayerPrefsEx.SetString("profile", JsonUtility.ToJson(profile));
		}
	}
}
