/*
 * Runtime progress for one region: its config, its unlock flag, and the levels and mega recipes
 * restored from save data. CopyFrom rebuilds those lists from a saved region progress record by
 * matching ids against the region config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RegionData
{
	public RegionConfig regionRef;
	public bool isUnlocked;

    public List<LevelData> levelsUnlocked = new List<LevelData>();
    public List<MegaRecipeData> megaRecipes = new List<MegaRecipeData>();

    public RegionData() { }

    public RegionData(RegionConfig region, bool isUnlocked = false)
	{
		regionRef = region;
		this.isUnlocked = isUnlocked;
	}

    /// <summary>
    /// Needs regionRef to be set, as the two-argument constructor does. Saved entries whose id has
    /// no matching config are skipped. The method appends to the lists, so calling it twice
    /// duplicates entries.
    /// </summary>
    public RegionData CopyFrom(Profile.ProfileVer1.RegionProgressData region)
    {
        this.isUnlocked = region.isUnlocked;
        foreach (var levelProgress in region.levelProgressDatas)
        {
			LevelConfig levelConfig = regionRef.levels.Find((x) => x.id == levelProgress.id);
            if (levelConfig != null)
            {
                LevelData lvlData = new LevelData(levelConfig, false);
                lvlData.CopyFrom(levelProgress);
                levelsUnlocked.Add(lvlData);
            }
        }
        foreach (var megaRecipeProgress in region.megaRecipeProgressDatas)
        {
			// A recipe must match by Mega type as well as by id, and is then cast to
			// MegaRecipeConfig.
			RecipeConfig recipeConfig = regionRef.recipes.Find((x) => x.type == RecipeConfig.Type.Mega && x.id == megaRecipeProgress.id);
            if (recipeConfig != null)
            {
                MegaRecipeData megaRecipeData = new MegaRecipeData(recipeConfig as MegaRecipeConfig, false);
                megaRecipeData.CopyFrom(megaRecipeProgress);
                megaRecipes.Add(megaRecipeData);
            }
        }

        return this;
    }
}
