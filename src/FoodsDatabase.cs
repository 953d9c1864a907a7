/*
 * Gathers FoodConfig assets from each region's Resources folder into one id-indexed table. Regions
 * with no foods path add nothing. GetById returns null for an unknown id.
 */
using System.Collections.Generic;
using TelreTro;
using System.Linq;

public class FoodsDatabase : Service
{
    private Dictionary<int, FoodConfig> foods = new Dictionary<int, FoodConfig>();

    public void AddFoodsFromRegion(RegionConfig region)
    {
        if (string.IsNullOrEmpty(region.foodsPath)) return;

        var foodConfigs = UnityEngine.Resources.LoadAll<FoodConfig>(region.foodsPath).ToList();
        foreach (var foodConfig in foodConfigs)
        {
            // When two regions load the same id, the first region added keeps the entry and later
            // duplicates are dropped.
            if (!foods.ContainsKey(foodConfig.id))
            {
                foods.Add(foodConfig.id, foodConfig);
            }
        }
    }

    public FoodConfig GetById(int id)
    {
        FoodConfig food;
        if (!foods.TryGetValue(id, out food)) food = null;
        return food;
    }
}
