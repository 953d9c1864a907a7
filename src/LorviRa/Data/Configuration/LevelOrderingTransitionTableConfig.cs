/*
 * An asset holding the transitions between ordering chunks, looked up by origin and destination
 * chunk id.
 */
using System.Collections.Generic;
using UnityEngine;
using RalbeRio.ShapeRunner.Utility;

using LorviRa.Game.Gameplay.Ordering;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/LevelOrderingTransitionTableConfig")]
    public class LevelOrderingTransitionTableConfig : ScriptableObject
    {
        public LevelOrderingChunkDatabaseConfig chunksDatabase;
        
        [Button("Update", "Update")]
        public string updateButton;
        [Button("Update Difs", "UpdateDifs")]
        public string updateDifs;
        
        public List<TransitionConfig> transitions;

        public TransitionConfig TransitionFor(int originId, int destinationId)
        {
            // Returns the first match in list order, or null when no transition links the two ids,
            // since TransitionConfig is a class.
            return transitions
                    .Find(tr => tr.originId == originId && tr.destinationId == destinationId);
        }
    }
}
