/*
 * Writes the save format version given at construction under its key on each Save; Load reads
 * nothing.
 */
using TelreTro;
using LorviRa.Foundation.Base.PersistentData;

namespace LorviRa.Data.PersistentData {

	public class SaveVersionPersistentLoader : PersistentDataLoader {

		public const string key = "SaveVersion";

		private int saveVersion;

		public SaveVersionPersistentLoader(int saveVersion) {
			this.saveVersion = saveVersion;
		}

		public void Load() {

		}

		public void Save() {

			PlayerPrefsEx.SetInt(key, saveVersion);
		}
	}

}
