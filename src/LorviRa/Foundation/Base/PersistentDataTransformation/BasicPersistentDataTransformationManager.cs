/*
 * Upgrades persistent data step by step, from the loaded save version up to the current build's
 * version. Transformer groups are keyed by save version, and SetSaveVersions must be called before
 * Transfom. Transfom runs the group for each version in the half-open range and skips versions
 * that have no group. If a group throws, the error is logged and not rethrown, so later steps
 * still run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace LorviRa.Foundation.Base.PersistentDataTransformation
{
    public class BasicPersistentDataTransformationManager : PersistentDataTransformationManager
    {
        private int loadedSaveVersion;
        private int currentBuildSaveVersion;
        private readonly Dictionary<int, PersistentDataTransformerGroup> transfomerGroups = new Dictionary<int, PersistentDataTransformerGroup>();

        public void SetSaveVersions(int loadedSaveVersion, int currentBuildSaveVersion)
        {
            this.loadedSaveVersion = loadedSaveVersion;
            this.currentBuildSaveVersion = currentBuildSaveVersion;
        }

        public void AddTransfomerGroup(int corespindingSaveVersion, PersistentDataTransformerGroup group)
        {
            // Dictionary.Add throws if a group is already keyed to this version.
            transfomerGroups.Add(corespindingSaveVersion, group);
        }

        public void Transfom()
        {
            // Example: loaded 2 and current 5 run the groups keyed 2, 3 and 4. Equal versions, or
            // a loaded version above the current one, run nothing.
            for (int i = loadedSaveVersion; i < currentBuildSaveVersion; i++)
            {
                TryTransformTo(i);
            }
        }

        private void TryTransformTo(int saveVersion)
        {
            try
            {
                if(transfomerGroups.ContainsKey(saveVersion))
                    TransformTo(saveVersion);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("There was an error in transforming persistent data from version {0}:\n {1}", saveVersion, e);
            }
        }

        private void TransformTo(int saveVersion)
        {
            transfomerGroups[saveVersion].Transform();
            // This is logged only after the group finishes, so a group that throws gets the error
            // log alone.
            Debug.LogFormat("Transforming Persistent data of version {0}", saveVersion);
        }
    }
}
