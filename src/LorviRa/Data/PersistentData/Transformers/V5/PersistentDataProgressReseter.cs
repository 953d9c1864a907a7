/*
 * Migration step that replaces the saved profile with a new ProfileVer3 built with argument 4,
 * deletes the daily reward, tutorial and analytics keys, and then writes PlayerPrefs to disk.
 */
using UnityEngine;
using TelreTro;
using LorviRa.Foundation.Base.PersistentDataTransformation;

namespace LorviRa.Data.PersistentData.Transformers.V5
{
	public class PersistentDataProgressReseter : PersistentDataTransformer
	{
		public PersistentDataProgressReseter() { }

		public void Transform()
		{
			PlayerPrefsEx.SetString("profile", JsonUtility.ToJson(new Profile.ProfileVer3(4)));
			PlayerPrefsEx.DeleteKey("DailyReward");
			PlayerPrefsEx.DeleteKey("tutorialStatus");
			PlayerPrefsEx.DeleteKey("Analytics_Data");
			PlayerPrefs.Save();
		}
	}
}
