/*
 * Asset holding all ordering chunk configs and chunk structures, with lookups by chunk id. A
 * structure is found by first finding the chunk, then matching its name against the structure's
 * Name.
 */
using System.Collections.Generic;
using UnityEngine;
using LorviRa.Game.Gameplay.Ordering;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/LevelOrderingChunkDatabaseConfig")]
    public class LevelOrderingChunkDatabaseConfig : ScriptableObject
    {
        public List<LevelOrderingChunkConfig> chunks;
        public List<ChunkStructure> chunkStructures;

        public bool HaveChunk(int id)
        {
            foreach (var chunk in chunks)
            {
                if (chunk.id == id)
                {
                    return true;
                }
            }

            return false;
        }

        public LevelOrderingChunkConfig ChunkFor(int id)
        {
            // For an unknown id, Find returns a default struct with id 0 and a null name and pool,
            // so HaveChunk is how callers tell a miss apart.
            return chunks.Find(c => c.id == id);
        }

        public ChunkStructure ChunkStructureFor(int id)
        {
            LevelOrderingChunkConfig chunk = chunks.Find(c => c.id == id);
            // With an unknown id the chunk name is null, so only a structure whose Name is null
            // can match. When no name matches, this returns null.
            return chunkStructures.Find(c => c.Name == chunk.name);
        }
    }
}
