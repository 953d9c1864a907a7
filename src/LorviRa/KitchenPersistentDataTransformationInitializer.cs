/*
 * Finds the save version stored on the device and registers the transformers that migrate data
 * saved at version 4.
 */
using LorviRa.Data.PersistentData.Transformers.V5;
using LorviRa.Foundation.Base.PersistentDataTransformation;
using TelreTro;
using UnityEngine;

namespace LorviRa
{
    public class KitchenPersistentDataTransformationInitializer
    {
        public static int DetermineSavedSaveVersion()
        {
            // A result of -1 means no explicit version key exists. The code then falls back to the
            // version inside the stored profile JSON, and if there is no profile either, it
            // returns -1 so the caller knows there is no save to migrate.
            var version = PlayerPrefsEx.GetInt("SaveVersion", -1);
            if (version != -1) return version;

            var profileJson = PlayerPrefsEx.GetString("profile", string.Empty);
            if (profileJson.HasContent()) return JsonUtility.FromJson<Profile.ProfileBase>(profileJson).version;

            return -1;
        }

        public static void Init(BasicPersistentDataTransformationManager transformerManager)
        {
            var transformerGroupForVersion4 = CreateTransformGroupForVersion4();
            // The group is keyed by version 4; the manager decides from the saved and build
            // versions whether it runs.
            transformerManager.AddTransfomerGroup(4, transformerGroupForVersion4);
        }

        private static PersistentDataTransformerGroup CreateTransformGroupForVersion4()
        {
            var transformerGroupForVersion4 = new BasicPersistentDataTransformerGroup();
            transformerGroupForVersion4.AddTransformer(new PersistentDataGemCalculator());
            transformerGroupForVersion4.AddTransformer(new PersistentDataProgressReseter());
            return transformerGroupForVersion4;
        }
    }
}
