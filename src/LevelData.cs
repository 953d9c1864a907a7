/*
 * Keeps one level's saved progress (unlocked, played, and which of three star tiers are passed)
 * next to its LevelConfig, and builds from that progress the configuration used for the next play.
 * CopyFrom loads the flags, then SetLevelDifficulty picks the tier to play and
 * SetLevelConfiguration fills a new LevelConfiguration from that tier's star config and the
 * level's rewards and conditions. The order matters because the build reads difficulty.
 * LevelFinished only sets a passed flag, so difficulty and levelConfig stay as they were until
 * both setup methods run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using LorviRa.Data.Configuration;
using LorviRa.Game.Gameplay;

using LorviRa.Utiltiy.Base;

[Serializable]
public class LevelData
{
    public LevelConfig levelRef;
    public bool isUnlocked = false;
    public bool isPlayed = false;
    public bool isUnoStarPassed;
    public bool isDueStarPassed;
    public bool isTreStarPassed;
    public Difficulty difficulty = Difficulty.unoStar;
    public List <FoodConfig> premiumIngredients = new List<FoodConfig>();
    
    /// <summary>
    /// Null until SetLevelConfiguration runs; CopyFrom runs it, the constructors do not.
    /// </summary>
    public LevelConfiguration levelConfig;
    public ICollection <ConvertorConfig> unownedNeededConvetors;
    
    [Serializable]
    public enum Difficulty
    {
        /// <summary>
        /// Values start at 1 because StarConfigFor subtracts 1 to index starConfigs, so treStar (3)
        /// reads element 2.
        /// </summary>
        unoStar = 1,
        dueStar = 2,
        treStar = 3
    }
    
    [Serializable]
    public class LevelConfiguration
    {
        /// <summary>
        /// Zero-based tier index (unoStar gives 0, treStar gives 2), unlike CurrentStar, which
        /// counts passed tiers from 0 to 3.
        /// </summary>
        public int star;

        public LevelConfig.Reward reward = new LevelConfig.Reward();
        
        public LevelOrderingFlowConfig orderingFlow;
        public List <LevelConfig.Order> orders = new List <LevelConfig.Order> ();

        public WinCondition winCondition;
        public List <ConditionConfig> conditions = new List <ConditionConfig>();
        
        public List <ClosingConditionChecker> closingConditionCheckers = new List <ClosingConditionChecker>();

        public RecipeConfig specialRecipe;
        public int specialRecipeBonusGold;
    }
    
    public LevelData(){}
    public LevelData(LevelConfig level, bool isUnlocked = false)
    {
        levelRef = level;
        this.isUnlocked = isUnlocked;
    }

    /// <summary>
    /// Overwrites only the progress flags; levelRef must already be set, because
    /// SetLevelConfiguration reads it. Returns this so a call can be chained after construction.
    /// </summary>
    public LevelData CopyFrom(Profile.ProfileVer1.LevelProgressData level)
    {
        isUnlocked = level.isUnlocked;
        isPlayed = level.isPlayed;
        isUnoStarPassed = level.isUnoStarPassed;
        isDueStarPassed = level.isDueStarPassed;
        isTreStarPassed = level.isTreStarPassed;
        
        SetLevelDifficulty();
        SetLevelConfiguration();

        return this;
    }

    public void SetLevelDifficulty()
    {
        // Chooses the first tier not yet passed. For example, uno passed and due not passed gives
        // dueStar. isTreStarPassed is never checked, so a level with all tiers passed stays on
        // treStar.
        if(!isUnoStarPassed)
            difficulty = Difficulty.unoStar;
        else if(!isDueStarPassed)
            difficulty = Difficulty.dueStar;
        else
            difficulty = Difficulty.treStar;
    }

    public void SetLevelConfiguration()
    {
        // A fresh object each call keeps checkers and orders from piling up across repeated calls.
        levelConfig = new LevelConfiguration();
        
        // StarConfigFor swaps a null closingConditions for an empty list, so this ForEach has a
        // list to walk even when none are configured.
        CurrentStarConfig().closingConditions
                .ForEach
                (c => levelConfig.closingConditionCheckers.Add(c.ConvertToChecker()));
        levelConfig.winCondition = CurrentStarConfig().winCondition.ConvertToGameplayCondition();
        levelConfig.orderingFlow = CurrentStarConfig().orderingFlow;

        // Orders are built only when the tier has an ordering flow. Each distinct recipe from its
        // chunks yields one Order made from that recipe and 1.
        if(CurrentStarConfig().orderingFlow != null)
        {
            RecipesForCurrentDifficulty()
                    .ForEach(r => levelConfig.orders.Add(new LevelConfig.Order(r, 1)));
        }
        
        
        if(levelRef.type == LevelConfig.Type.VIP)
        {
            // Needs megaRecipes to have at least one entry on VIP levels.
            levelConfig.specialRecipe = levelRef.vipClient.megaRecipes[0];
            levelConfig.specialRecipeBonusGold = levelRef.vipFoodBonusGold;
        }
        
        switch(difficulty)
        {
            case Difficulty.unoStar:
                levelConfig.star = 0;
                levelConfig.reward = levelRef.unoStarReward;
                // The conditions list is the level asset's own list, so changes made through
                // levelConfig.conditions also reach levelRef.
                levelConfig.conditions = levelRef.unoStarConditions;
                break;
            case Difficulty.dueStar:
                levelConfig.star = 1;
                levelConfig.reward = levelRef.dueStarReward;
                levelConfig.conditions = levelRef.dueStarConditions;
                break;
            case Difficulty.treStar:
                levelConfig.star = 2;
                levelConfig.reward = levelRef.treStarReward;
                levelConfig.conditions = levelRef.treStarConditions;
                break;
        }
    }

    private LevelConfig.StageStarConfig CurrentStarConfig()
        => StarConfigFor(difficulty);

    private LevelConfig.StageStarConfig StarConfigFor(Difficulty dif)
    {
        // starConfigs needs at least three entries for treStar to resolve.
        var starConfig = levelRef.starConfigs[(int)dif - 1];
        if(starConfig.closingConditions == null)
            starConfig.closingConditions = new List <LevelConfig.ClosingCondition>();
        return starConfig;
    }

    /// <summary>
    /// Marks only the tier currently being played. A later SetLevelDifficulty moves difficulty on
    /// to the next tier.
    /// </summary>
    public void LevelFinished(bool isPassed = false)
    {
        isPlayed = true;
        if(isPassed)
        {
            LevelPassed();
        }
    }
    
    public List <RecipeConfig> RecipesForCurrentDifficulty()
        => RecipesFor(difficulty);

    /// <summary>
    /// The HashSet drops recipes shared by several chunks. Unlike SetLevelConfiguration, this reads
    /// orderingFlow without a null check.
    /// </summary>
    private List <RecipeConfig> RecipesFor(Difficulty dif)
    {
        var recipes = new HashSet<RecipeConfig>();

        StarConfigFor(dif).orderingFlow.chunks
                .ForEach
                (
                    c => c.recipePool.ForEach
                    (
                        r => recipes.Add(r.recipe))
                );
        
        return new List <RecipeConfig>(recipes);
    }
    
    /// <summary>
    /// Uno-tier recipes are always included. Passing uno adds due-tier recipes and the uno reward's
    /// mega recipe, and passing due adds tre-tier recipes and the due reward's mega recipe. For
    /// example, uno and due passed gives recipes from all three tiers plus both of those mega
    /// recipes, with duplicates removed.
    /// </summary>
    public List <RecipeConfig> GetAllLevelRecipes()
    {
        var recipes = new HashSet <RecipeConfig>();
        
        recipes.AddRange(RecipesFor(Difficulty.unoStar));
        if(isUnoStarPassed)
        {
            recipes.AddRange(RecipesFor(Difficulty.dueStar));
            if (levelRef.unoStarReward.megaRecipeReward != null)
            {
                recipes.Add(levelRef.unoStarReward.megaRecipeReward);
            }
        }

        if(isDueStarPassed)
        {
            recipes.AddRange(RecipesFor(Difficulty.treStar));
            if (levelRef.dueStarReward.megaRecipeReward != null)
            {
                recipes.Add(levelRef.dueStarReward.megaRecipeReward);
            }
        }

        if(isTreStarPassed)
        {
            if (levelRef.treStarReward.megaRecipeReward != null)
            {
                recipes.Add(levelRef.treStarReward.megaRecipeReward);
            }
        }
        
        return new List <RecipeConfig>(recipes);
    }

    private void LevelPassed()
    {
        switch(difficulty)
        {
            case Difficulty.unoStar:
                isUnoStarPassed = true;
                break;
            case Difficulty.dueStar:
                isDueStarPassed = true;
                break;
            case Difficulty.treStar:
                isTreStarPassed = true;
                break;
        }
    }

    public int CurrentStar()
    {
        // Checked from the highest tier down, so isTreStarPassed alone yields 3 whatever the other
        // flags are.
        if(isTreStarPassed)
            return 3;
        if(isDueStarPassed)
            return 2;
        if(isUnoStarPassed)
            return 1;
        return 0;
    }

    public bool IsConvertorVisible(ConvertorConfig convertor)
        => levelRef.visibleConvertors.Contains(convertor);
}
