/*
 * Runs every added save-data transformer against the save version stored in player prefs, then
 * overwrites the stored version with the current one. The constructor passes the instance to the
 * configuration manager, so a configurer registered for this type can set the version and add
 * transformers.
 */
using System.Collections.Generic;
using LorviRa.Foundation.Base.Configuration;
using TelreTro;

namespace LorviRa.Foundation.Base.PersistentData
{
    public class SaveDataTransformManager
    {
        private int currentSaveDataVersion;
        private readonly List<SaveDataTransformer> saveDataTransformers = new List<SaveDataTransformer>();

        public SaveDataTransformManager()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        public void SetCurrentSaveDataVersion(int version)
        {
            currentSaveDataVersion = version;
        }

        public void AddSaveDataTransformer(SaveDataTransformer saveDataTransformer)
        {
            saveDataTransformers.Add(saveDataTransformer);
        }

        public void Transform()
        {
            // A missing key reads as 0, so a fresh install passes version 0 to each transformer.
            var saveVersion = PlayerPrefsEx.GetInt("SaveVersion", 0);
            foreach (var saveDataTransformer in saveDataTransformers)
            {
                saveDataTransformer.Transform(saveVersion);
            }
            // This is written only after all transformers have run, so the next Transform call
            // passes this newer version to them instead.
            PlayerPrefsEx.SetInt("SaveVersion", currentSaveDataVersion);
        }
    }
}
