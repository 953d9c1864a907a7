/*
 * Lookup of recipe configs by id, filled region by region.
 */
using System.Collections.Generic;
using LorviRa.Foundation.Base.Configuration;

public class RecipeDatabase : Service
{
    private Dictionary<int, RecipeConfig> recipes = new Dictionary<int, RecipeConfig>();

    public RecipeDatabase()
    {
    }

    public void AddRecipesInRegion(RegionConfig region)
    {
        // The indexer overwrites, so a later region's recipe replaces an earlier one with the same
        // id.
        region.recipes.ForEach(r => { recipes[r.id] = r; });
    }

    public RecipeConfig Find(int id)
    {
        RecipeConfig recipe = null;

        recipes.TryGetValue(id, out recipe);

        return recipe;
    }
}
