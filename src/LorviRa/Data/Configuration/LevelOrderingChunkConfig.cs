/*
 * Serializable config for one ordering chunk: an id, a name, an order count, a value and a pool of
 * recipes with chances. Chunk turns it into a runtime OrderingChunk, and DeepCopy clones it so
 * that the recipe list can be edited without touching the source.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LorviRa.Game.Gameplay.Ordering;

namespace LorviRa.Data.Configuration
{
    [System.Serializable]
    public struct LevelOrderingChunkConfig
    {
        [System.Serializable]
        public struct RecipeInfoConfig
        {
            public RecipeConfig recipe;
            public float chance;

            public RecipeInfoConfig(RecipeConfig recipe, float chance)
            {
                this.recipe = recipe;
                this.chance = chance;
            }
        }

        public string name;
        public int id;
        public int ordersCount;
        public float value;
        public List<RecipeInfoConfig> recipePool;

        public OrderingChunk Chunk()
        {
            // The HashSet drops duplicate pool entries, meaning entries with the same recipe and
            // chance under default struct equality. The resulting order is not defined.
            var recipesHashSet = new HashSet<RecipeInfoConfig>(recipePool);
            var transformedRecipes = new HashSet<OrderingChunk.OrderRecipeInfo>(recipesHashSet.Select(r => new OrderingChunk.OrderRecipeInfo(r.recipe, r.chance)));
            return new OrderingChunk(id, transformedRecipes, ordersCount, value);
        }

        public LevelOrderingChunkConfig DeepCopy()
        {
            return new LevelOrderingChunkConfig()
            {
                name = this.name,
                id = this.id,
                ordersCount = this.ordersCount,
                value = this.value,
                recipePool = new List<LevelOrderingChunkConfig.RecipeInfoConfig>(this.recipePool)
            };
        }
    }
}
