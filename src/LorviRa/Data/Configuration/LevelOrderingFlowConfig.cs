/*
 * An asset describing how orders flow through a level: tuning values, the chunks of recipes the
 * flow draws from, and the transitions between chunks. Chunks and Transitions turn the serialized
 * configs into gameplay OrderingChunk and OrderingChunkTransition sets. TransitionTable wraps a
 * freshly converted transition set in an OrderingChunkTransitionTable.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using RalbeRio.ShapeRunner.Utility;

using LorviRa.Game.Gameplay;
using static LorviRa.Game.Gameplay.ChunkBasedLevelOrderingFlowController;
using LorviRa.Game.Gameplay.Ordering;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/LevelOrderingFlowConfig")]
    public class LevelOrderingFlowConfig : ScriptableObject
    {
        public LevelOrderingChunkDatabaseConfig chunkDatabase;
        public LevelOrderingTransitionTableConfig transitionTable;
        
        public List<int> chunksToImport;
        [Button("Update Complexities", "UpdateChunkComplexities")]
        public string updateComplexities;

        [Button("Update new Imported Chunks", "UpdateChunksData")]
        public string updateChangesButton;
        
        [Button("!!!Reset Chunks!!!", "ResetChunksData")]
        public string resetsButton;

        public float delayTimeModifier;
        [Button("Apply Time Modifier", "ApplyTimeModifier")]
        public string applyTimeModifier;

        public float defaultDelayTime;
        [Button("Set Default Delay", "SetDefaultDelay")]
        public string setDefaultDelay;

        public float levelDifficulty;
        public float transitionComplexityTuner;
        public float orderPoolResetDelayModifier;

        public int maxActiveOrders;
        public float orderingDelayAfterSlotsBecomeNotFull;
        public float orderingDelayChangeAfterDelivery;
        public int maxSelfTransitionRepeats;
        public int maxFoodRepeats;

        public List<FixedOrderInfo> initialFixedOrders;
        public List<LevelOrderingChunkConfig> chunks;
        public List<TransitionConfig> transitions;
        public float transitionTimeModifier;
        
        public int maxFlowValue;
        public int startFlowValue;
        public int minFlowValue;
        public List<FlowValueShiftSegment> valueShiftSegements;

        public HashSet<OrderingChunk> Chunks()
        {
            // Copying into a HashSet first means a chunk config listed twice is converted once.
            // The outer set then also merges converted chunks that compare equal.
            var configChunks = new HashSet<LevelOrderingChunkConfig>(chunks);
            return new HashSet<OrderingChunk>(configChunks.Select(config => config.Chunk()));
        }
        
        public HashSet<OrderingChunkTransition> Transitions()
        {
            // Same two-step deduplication as Chunks, applied to the transition configs.
            var configTransitions = new HashSet<TransitionConfig>(transitions);
            return new HashSet<OrderingChunkTransition>(configTransitions.Select(tc => tc.Transition()));
        }

        /// <summary>
        /// Each call converts the transitions again and returns a new table.
        /// </summary>
        public OrderingChunkTransitionTable TransitionTable() => new OrderingChunkTransitionTable(Transitions());
    }
}
