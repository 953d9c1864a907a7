/*
 * Models order generation as a graph of chunks. Each chunk holds a weighted pool of recipes and a
 * budget of orders, and transitions connect chunks by id with a base chance, duration and
 * complexity. ChooseARecipe draws from the pool by weight, UpdateFoodRepeatsBasedOn counts how
 * often the same recipe came up in a row and excludes it once the limit is hit, and IsDepleted
 * says when the chunk has run out of orders or recipes. The transition table groups transitions by
 * origin chunk id.
 */
using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base;
using LorviRa.Utiltiy.Base;

namespace LorviRa.Game.Gameplay.Ordering {
    public class OrderingChunk
    {
        public readonly int id;
        public readonly float flowValue;
        /// <summary>
        /// As a struct in a HashSet, two entries are equal only when both recipe and weight match,
        /// so exact duplicates collapse into one.
        /// </summary>
        public struct OrderRecipeInfo {
            public readonly RecipeConfig recipe;
            public readonly float chanceWeight;

            public OrderRecipeInfo(RecipeConfig recipe, float chanceWeight) {
                this.recipe = recipe;
                this.chanceWeight = chanceWeight;
            }
        }

        private readonly HashSet<OrderRecipeInfo> foodsPool;
        private readonly int ordersCount;

        private RecipeConfig lastChosenRecipe;
        private HashSet<RecipeConfig> exculdeRecipes = new HashSet<RecipeConfig>();

        public OrderingChunk(int id, HashSet<OrderRecipeInfo> foodsPool, int ordersCount, float value)
        {
            this.id = id;
            this.foodsPool = foodsPool;
            this.ordersCount = ordersCount;
            this.flowValue = value;
            // The remaining counter starts full and is changed only by DecrementRemainingOrders
            // and ResetRemainingOrders.
            remainigOrdersCount = ordersCount;
            SameOrderRepeats = 0;
        }
        public int SameOrderRepeats { get; private set; }
        public bool HasRecipe(RecipeConfig recipe) {
            foreach(OrderRecipeInfo recipeInfo in foodsPool) {
                if (recipeInfo.recipe == recipe) {
                    return true;
                }
            }
            return false;
        }

        public RecipeConfig ChooseARecipe() {
            // Excluded recipes are passed to the weighted pick with a weight of zero through
            // ChanceOf.
            return foodsPool.WeightedRandomElement(f => ChanceOf(f)).recipe;
        }

        private int remainigOrdersCount;
        public void DecrementRemainingOrders() {
            remainigOrdersCount--;
        }
        public int RemainingOrdersCount() {
            return remainigOrdersCount;
        }
        public int TotalOrdersCount() {
            return ordersCount;
        }
        public void ResetRemainingOrders() {
            this.remainigOrdersCount = ordersCount;
        }

        private float ChanceOf(OrderRecipeInfo info) {
            if (exculdeRecipes.Contains(info.recipe)) {
                return 0;
            }
            return info.chanceWeight;
        }

        /// <summary>
        /// Chunks are equal by id alone, and GetHashCode also depends only on the id, so chunks
        /// with the same id count as one in sets and dictionaries.
        /// </summary>
        public override bool Equals(object obj) {
            var chunk = obj as OrderingChunk;
            return chunk != null &&
                   id == chunk.id;
        }

        public override int GetHashCode() {
            return 1877310944 + id.GetHashCode();
        }

        public void ExlcludeOrder(RecipeConfig recipe) {
            // Recipes outside the pool are ignored, so the exclusion set only ever holds recipes
            // from the pool.
            if (HasRecipe(recipe)) {
                exculdeRecipes.Add(recipe);
            }
        }

        public void ClearExclusions() {
            exculdeRecipes.Clear();
        }

        public bool IsDepleted() {
            // Compares the exclusion count with the pool's entry count, so with one entry per
            // recipe the chunk is depleted once every recipe is excluded.
            return remainigOrdersCount <= 0 || exculdeRecipes.Count == foodsPool.Count;
        }

        /// <summary>
        /// Example with maxOrderRepeats 2: picking A, A, A gives repeat counts 0, 1 and 2, and the
        /// third pick excludes A. Picking B next resets the count to 0 and clears the exclusions,
        /// so A can be drawn again. With a limit of 0, the first pick is excluded at once.
        /// </summary>
        public void UpdateFoodRepeatsBasedOn(RecipeConfig chosenRecipe, int maxOrderRepeats) {
            if (chosenRecipe == lastChosenRecipe) {
                SameOrderRepeats++;
            } else {
                SameOrderRepeats = 0;
                lastChosenRecipe = chosenRecipe;
                ClearExclusions();
            }
            if (SameOrderRepeats >= maxOrderRepeats) {
                ExlcludeOrder(chosenRecipe);
            }
        }
    }

    public class OrderingChunkTransition {
        public readonly int originId;
        public readonly int destinationId;
        public readonly int complexity;
        public readonly float baseChance;
        public readonly float duration;

        public OrderingChunkTransition(int originId, int destinationId, float baseChance, float duration, int complexity)
        {
            this.originId = originId;
            this.destinationId = destinationId;
            this.baseChance = baseChance;
            this.duration = duration;
            this.complexity = complexity;
        }

        /// <summary>
        /// True for a transition from a chunk back to itself.
        /// </summary>
        public bool IsLoopTransition() {
            return originId == destinationId;
        }
    }

    public class OrderingChunkTransitionTable {
        private HashSet<OrderingChunkTransition> transitions;
        private Dictionary<int, IList<OrderingChunkTransition>> outTransitions;

        public OrderingChunkTransitionTable(HashSet<OrderingChunkTransition> transitions) {
            this.transitions = transitions;
            outTransitions = new Dictionary<int, IList<OrderingChunkTransition>>();
            foreach (OrderingChunkTransition transition in transitions) {
                // Builds one list per origin id, creating it the first time that origin is seen.
                outTransitions.TryGetValue(transition.originId, out IList<OrderingChunkTransition> result);
                if (result == null) {
                    result = new List<OrderingChunkTransition>();
                    outTransitions[transition.originId] = result;
                }
                result.Add(transition);
            }
        }

        public IList<OrderingChunkTransition> OutTransitionsFor(OrderingChunk chunk) {
            // Uses the indexer, so a chunk with no outgoing transitions throws
            // KeyNotFoundException.
            return outTransitions[chunk.id];
        }
    }
}
