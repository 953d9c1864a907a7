/*
 * Persists whether the food-burn tutorial was shown as an int flag, 1 or 0, on the tutorial
 * manager found through the service locator.
 */
using TelreTro;
using LorviRa.Foundation.Base.PersistentData;
using LorviRa.UserTutorial;

namespace LorviRa.Data.PersistentData {

	public class FoodBurnTutorialPersistentLoader : PersistentDataLoader {

		public const string key = "BurnTutorial";

		public FoodBurnTutorialPersistentLoader() {
		
		}

		public void Load() {

			// Without a stored key, IsShown keeps its current value.
			if (PlayerPrefsEx.HasKey(key)) {
				ServiceLocator.Find<FoodBurnTutorialManager>().IsShown = (PlayerPrefsEx.GetInt(key, 0) == 0) ? false : true;
			}
		}

		public void Save() {

			PlayerPrefsEx.SetInt(key, (ServiceLocator.Find<FoodBurnTutorialManager>().IsShown ? 1 : 0));
		}
	}
}
