/*
 * Serializable snapshot of player progress, the first of a versioned profile chain whose later
 * versions subclass it. CopyFrom copies the player's totals and energy, then walks regions and
 * mega ingredients. Each nested progress class copies from its live counterpart and returns
 * itself, so it can be created and added in one expression. Regions in turn copy their unlocked
 * levels and mega recipes.
 */
using System.Collections.Generic;

namespace Profile
{
  [System.Serializable]
  public class ProfileVer1 : ProfileBase
  {
    public string name = "Player_Default";
    public int level = 1;
    public int totalXp;
    public int totalCoin;
    public int totalGem;
    public int energy = 10;
    /// <summary>
    /// Stored as a string, "0" by default.
    /// </summary>
    public string lastEnergyRegenerateTime = "0";

    public List<RegionProgressData> regionProgressDatas = new List<RegionProgressData>();
    public List<MegaIngredientsProgressData> megaIngredientsProgressDatas = new List<MegaIngredientsProgressData>();

    /// <summary>
    /// The parameterless constructor tags the profile as version 1; subclasses pass their own
    /// number through the second constructor.
    /// </summary>
    public ProfileVer1() : base(1)
    {
    }

    public ProfileVer1(int profileVersion) : base(profileVersion)
    {
    }

    
    /// <summary>
    /// Appends to the lists without clearing them, so it expects a fresh profile; a second call
    /// duplicates entries.
    /// </summary>
    public virtual void CopyFrom(Player player)
    {
      name = player.name;
      level = player.level;
      totalXp = player.totalXp;
      totalCoin = player.totalCoins;
      totalGem = player.totalGems;
      energy = player.energy;
      lastEnergyRegenerateTime = player.lastEnergyTime;

      foreach (var reg in player.regions)
      {
        regionProgressDatas.Add(new RegionProgressData().CopyFrom(reg));
      }

      foreach (var megaIngredient in player.megaIngredients)
      {
        megaIngredientsProgressDatas.Add(new MegaIngredientsProgressData().CopyFrom(megaIngredient));
      }
    }

    [System.Serializable]
    public class LevelProgressData
    {
      public int id;
      public bool isUnlocked;
      public bool isPlayed;

      /// <summary>
      /// Star count from 0 to 3; the three flags below are derived from it.
      /// </summary>
      public int starLevelPassed;

      public bool isUnoStarPassed => starLevelPassed >= 1;
      public bool isDueStarPassed => starLevelPassed >= 2;
      public bool isTreStarPassed => starLevelPassed >= 3;

      public LevelProgressData CopyFrom(LevelData levelData)
      {
        id = levelData.levelRef.id;
        isUnlocked = levelData.isUnlocked;
        isPlayed = levelData.isPlayed;

        // Checks run in ascending order so the highest passed star wins: a level with all three
        // flags set ends at 3, and one with none keeps its earlier value, 0 for a new object.
        if (levelData.isUnoStarPassed)
        {
          starLevelPassed = 1;
        }

        if (levelData.isDueStarPassed)
        {
          starLevelPassed = 2;
        }

        if (levelData.isTreStarPassed)
        {
          starLevelPassed = 3;
        }

        return this;
      }
    }

    [System.Serializable]
    public class MegaIngredientsProgressData
    {
      public int id;
      public int numberFound;


      public MegaIngredientsProgressData CopyFrom(MegaIngredientData megaIngredientData)
      {
        id = megaIngredientData.megaIngredientRef.id;
        numberFound = megaIngredientData.numberFound;

        return this;
      }
    }

    [System.Serializable]
    public class MegaRecipeProgressData
    {
      public int id;
      public bool isUnlocked;
      public bool isCooked;
      public int level;


      public MegaRecipeProgressData CopyFrom(MegaRecipeData megaRecipeData)
      {
        id = megaRecipeData.megaRecipeRef.id;
        isUnlocked = megaRecipeData.isUnlocked;
        isCooked = megaRecipeData.isCooked;
        level = megaRecipeData.megaRecipeLevel;

        return this;
      }
    }

    [System.Serializable]
    public class RegionProgressData
    {
      public int id;
      public bool isUnlocked;

      public List<LevelProgressData> levelProgressDatas = new List<LevelProgressData>();
      public List<MegaRecipeProgressData> megaRecipeProgressDatas = new List<MegaRecipeProgressData>();

      public RegionProgressData CopyFrom(RegionData regionData)
      {
        id = regionData.regionRef.id;
        isUnlocked = regionData.isUnlocked;

        // Only levels listed in levelsUnlocked are copied.
        foreach (var level in regionData.levelsUnlocked)
        {
          levelProgressDatas.Add(new LevelProgressData().CopyFrom(level));
        }

        foreach (var megaRecipe in regionData.megaRecipes)
        {
          megaRecipeProgressDatas.Add(new MegaRecipeProgressData().CopyFrom(megaRecipe));
        }

        return this;
      }
    }
  }
}
