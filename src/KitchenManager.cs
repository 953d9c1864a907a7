/*
 * Keeps the static state of one kitchen session: the chosen region and its save record, the active
 * level, the selected food, which convertors and ingredients are visible, the per-convertor match
 * lists, and the energy counter. A session sets `region` first, because `regionData` and the level
 * methods resolve through it. `InitializeLevel` then stores the level, builds the visibility sets
 * and match lists from the level's order recipes, and `FindMatchList` answers queries against
 * those lists during play. Energy is rebuilt from a Unix-time string on the player and written
 * back through `SaveEnergy`. Every currency or energy change saves the profile immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorviRa.Utiltiy.Base;
using UnityEngine;
using LorviRa;

public static class KitchenManager
{
    #region Properties

    public static FoodPresenter CurrentSelectedFood
    {
        get => s_currentSelectedFood;
        set
        {
            // Deselects the old food before storing the new one, so at most one food is shown as
            // selected. Assigning the food that is already selected calls OnSelection(false) and
            // then OnSelection(true) on it. Assigning null only clears the selection.
            if (s_currentSelectedFood != null)
            {
                s_currentSelectedFood.OnSelection(false);
            }
            s_currentSelectedFood = value;

            if (s_currentSelectedFood != null)
            {
                s_currentSelectedFood.OnSelection(true);
            }
        }
    }
    public static int previousCoin { get; set; }
    public static int previousXp { get; set; }

    #region Association Properties
    public static RegionConfig region
    {
        get { return s_region; }
        set
        {
            s_region = value;
        }
    }
    public static RegionData regionData
    {
        // The cached record is reused only while it still belongs to the current region. Changing
        // `region` makes the next read search `player.regions` again.
        get
        {
            if (s_regionData == null || s_regionData.regionRef != region)
            {
                s_regionData = player.regions.Find(x => x.regionRef == region);
                // Reading this property registers an unknown region as unlocked in the player's
                // data. The record it creates is bare: unlike UnlockRegion, it gets no mega
                // recipes and no first level.
                if (s_regionData == null)
                {
                    s_regionData = new RegionData(region, true);
                    player.regions.Add(s_regionData);
                }
            }
            return s_regionData;
        }
    }



    public static void SetPVPLevelData(LevelData fakeLevelData)//temporary function used to set the level in pvpGameManager start
    {
        // Sets the level without the difficulty, configuration and unowned-convertor setup that
        // InitializeLevelData performs.
        level = fakeLevelData;
    }
    /// <summary>
    /// Both accessors read through Base.gameManager on every call, so they follow whatever player
    /// and inventory the game manager holds at that moment.
    /// </summary>
    public static Player player { get => Base.gameManager.player; }
    public static InventoryModel inventory { get => Base.gameManager.inventoryModel; }
    public static LevelData level
    {
        get { return s_level; }
        private set { s_level = value; }
    }
    public static int energy => (int)s_energy;
    public static List<VipClientData> vipClients
    {
        get { return s_vipClients; }
    }

    public static RectTransform kitchen
    {
        get { return s_kitchen; }
        set { s_kitchen = value; }
    }
    #endregion
    #endregion

    #region Methods

    #region Level
    public static List<LevelData> GetAllLevelsData()
    {
        List<LevelData> levels = new List<LevelData>();
        // Sorts the region config's own list in place, ascending by levelIndex (3,1,2 becomes
        // 1,2,3). As a result, levels[0] below and later index lookups see the lowest index first.
        region.levels.Sort((x, y) => x.levelIndex - y.levelIndex);
        // An unlocked region with no unlocked levels gets its lowest-index level unlocked, so the
        // list never shows a reachable region with every level locked.
        if (regionData.isUnlocked && regionData.levelsUnlocked.Count == 0)
        {
            UnlockLevel(region.levels[0]);
        }
        foreach (var levelConfig in region.levels)
        {
            levels.Add(GetLevelData(levelConfig));
        }
        return levels;


    }
    public static LevelData GetLevelData(LevelConfig level)
    {
        // Saved levels are matched by config id. A level with no saved entry gets a fresh locked
        // LevelData, which is not stored anywhere.
        LevelData levelData = regionData.levelsUnlocked.Find(x => x.levelRef.id == level.id);
        if (levelData == null)
        {
            levelData = new LevelData(level, false)
            {
            };
        }
        // Difficulty and configuration are recomputed on every lookup, whether the LevelData came
        // from the save or was just created.
        levelData.SetLevelDifficulty();
        levelData.SetLevelConfiguration();
        return levelData;
    }

    public static void UnlockLevel(LevelConfig level)
    {
        LevelData levelData = GetLevelData(level);
        // Stops at an already unlocked level so the same level is not added to levelsUnlocked
        // twice.
        if (levelData.isUnlocked)
        {
            return;
        }
        levelData.isUnlocked = true;
        regionData.levelsUnlocked.Add(levelData);
    }

    public static void LevelFinished(bool isPassed = false)
    {
        // Needs `level` to be set, normally by InitializeLevel. Only a passed level moves progress
        // forward.
        level.LevelFinished(isPassed);
        if (isPassed)
        {
            UnlockNextLevel();
        }
    }
    static void UnlockNextLevel()
    {
        // On the last level of a region, progress moves to the region's nextRegion instead of
        // another level.
        if (IsFinalLevel())
        {
            UnlockNextRegion();
            return;
        }
        // The next level is the one whose levelIndex is one higher. If no such config exists,
        // nothing is unlocked.
        LevelConfig nextLevelConfig = region.levels.Find(x => x.levelIndex == level.levelRef.levelIndex + 1);
        if (nextLevelConfig != null)
        {
            UnlockLevel(nextLevelConfig);
        }
    }
    public static void UnlockNextRegion()
    {
        UnlockRegion(region.nextRegion);
    }
    public static void UnlockRegion(RegionConfig regionConfig)
    {
        RegionData regionData = player.regions.Find(x => x.regionRef == regionConfig);
        // A region the player has never had gets a full record: one MegaRecipeData (created with
        // false) for each Mega-type recipe, plus its lowest-index level, unlocked.
        if (regionData == null)
        {
            regionData = new RegionData(regionConfig, true);
            var megaRecipes = regionConfig.recipes.FindAll(x => x.type == RecipeConfig.Type.Mega);
            foreach (var item in megaRecipes)
            {
                regionData.megaRecipes.Add(new MegaRecipeData(item.As<MegaRecipeConfig>(), false));
            }
            LevelData levelData = new LevelData(regionConfig.levels.MinElement(x => x.levelIndex), true);
            regionData.levelsUnlocked.Add(levelData);
            player.regions.Add(regionData);
        }
        else
        {
            // An existing record is only flagged unlocked. Its levels and mega recipes are left as
            // they are.
            regionData.isUnlocked = true;
        }

    }
    static void UnlockLevelOfRegion(LevelConfig levelConfig, RegionConfig regionConfig)
    {
        // Needs the player to already hold a record for regionConfig. Levels here are matched by
        // reference to the config, where GetLevelData matches by id.
        RegionData regionData = player.regions.Find(x => x.regionRef == regionConfig);
        LevelData levelData = regionData.levelsUnlocked.Find(x => x.levelRef == levelConfig);
        if (levelData == null)
        {
            regionData.levelsUnlocked.Add(new LevelData(levelConfig, false)
            {
                isUnlocked = true
            });
        }
        else
        {

            levelData.isUnlocked = true;
        }
    }

    public static bool IsFinalLevel()
    {
        // Treats levels as numbered from 1: in a region with 10 levels, the level whose levelIndex
        // is 10 is the final one.
        if (level.levelRef.levelIndex == region.levels.Count)
        {
            return true;
        }
        return false;
    }
    public static bool IsFinalLevel(LevelData levelData)
    {
        if (levelData.levelRef.levelIndex == region.levels.Count)
        {
            return true;
        }
        return false;
    }
    public static void InitializeLevel(LevelData data)
    {
        // Free default convertors are granted first, so the unowned-paid check inside
        // InitializeLevelData sees them as owned.
        Base.gameManager.inventoryModel.TryAddFreeDefaultConvertorItemsSoFar();

        // Must come before the orders loop, because that loop reads the static `level` that this
        // call assigns.
        InitializeLevelData(data);
        data.premiumIngredients.Clear();

        SetVisibleConvertors(data.levelRef.visibleConvertors);
        SetVisibleIngredients(data.levelRef.visibleIngredients);
        List<RecipeConfig> levelRecipes = new List<RecipeConfig>();
        foreach (var order in level.levelConfig.orders)
        {
            levelRecipes.Add(order.recipe);
        }
        // Match lists are rebuilt only when the player owns every paid convertor the level shows.
        // Otherwise s_MatchLists keeps its previous contents, which may be null after
        // ResetLevelData.
        if (data.unownedNeededConvetors.Count == 0)
        {

            // The serve convertor is skipped here. InitializeServeMatchList adds its entries
            // separately.
            InitializeConvertorsMatchLists(levelRecipes, Base.gameManager.serveConvertor);
        }
    }
    public static void InitializeLevelData(LevelData data)
    {
        level = data;
        level.SetLevelDifficulty();
        level.SetLevelConfiguration();
        // Records which of the level's visible convertors are paid defaults the player does not
        // own yet. InitializeLevel reads this count.
        level.unownedNeededConvetors = Base.gameManager.inventoryModel.UnOwnedPaidDefaultConvertorItemsSoFar(data.levelRef.visibleConvertors);
    }
    public static void ResetLevelData()
    {
        // After this, the visibility and match-list queries need InitializeLevel again before use,
        // since the sets and the dictionary are null.
        level = null;
        s_MatchLists = null;
        visibleIngredients = null;
        visibleConvertors = null;
    }
    #endregion
    #region Gameplay
    #region Kitchen
    #region Foods
    public static FoodPresenter CreateInGameFood(FoodConfig item, Vector3 position, bool isDisabled = false)
    {
        // The clone is parented under `kitchen`, so that RectTransform must be assigned before any
        // food is spawned.
        return Base.gameManager.foodPrefab.Clone<FoodPresenter>(kitchen, false).Setup(item, position, isDisabled);
    }
    #endregion
    #region Containers
    /** Returns the number of the same convertor style. */
    public static int GetNumberOfConvertors(ConvertorConfig convertor)
    {
        int ownedConAmount = 0;
        // Counts how many times this convertor appears in the level config's list, duplicates
        // included. With [oven, oven, pan] and oven, the result is 2. FindAll returns an empty
        // list rather than null, so zero matches gives 0.
        List<ConvertorConfig> ownedCon = level.levelRef.visibleConvertors.FindAll(x => x == convertor);
        if (ownedCon != null)
        {
            ownedConAmount = ownedCon.Count;
        }
        return ownedConAmount;
    }
    /** Returns whether the container is visible on the level. */
    public static bool IsContainerVisible(ContainerConfig container)
    {
        bool isVisible = false;
        // A convertor is visible only if the level config lists it. Category and food-shelf
        // containers are always visible, and any other container type is not.
        if (container.IsTypeOf<ConvertorConfig>() && level.levelRef.visibleConvertors.Contains(container.As<ConvertorConfig>()))
        {
            isVisible = true;
        }
        else if (container.IsTypeOf<CategoryConfig>())
        {
            isVisible = true;
        }
        else if (container.IsTypeOf<FoodShelfConfig>())
        {
            isVisible = true;
        }
        return isVisible;
    }
    #endregion

    #region Initialize Kitchen (determine what is visible or not)
    public static void SetVisibleConvertors(IEnumerable<ConvertorConfig> convertors)
    {
        // The set drops duplicate entries, so counts of the same convertor must come from
        // GetNumberOfConvertors.
        visibleConvertors = new HashSet<ConvertorConfig>(convertors);
    }

    public static void SetVisibleIngredients(IEnumerable<FoodConfig> ingredients)
    {
        visibleIngredients = new HashSet<FoodConfig>(ingredients);
    }

    public static bool IsConvertorVisible(ConvertorConfig convertor)
    {
        // Reads sets that are replaced per level and set to null by ResetLevelData.
        return visibleConvertors.Contains(convertor);
    }
    public static bool IsIngredientVisible(FoodConfig ingredient)
    {
        return visibleIngredients.Contains(ingredient);
    }

    #endregion
    #endregion

    #region MatchLists
    #region Initialize MatchList
    public static void InitializeConvertorsMatchLists(List<RecipeConfig> sourceRecipes, ConvertorConfig serveConvertor)
    {
        // Replaces the whole dictionary, dropping any serve-convertor entries added earlier.
        s_MatchLists = new Dictionary<ConvertorConfig, List<ConvertorConfig.MatchList>>();

        foreach (RecipeConfig recipe in sourceRecipes)
        {
            foreach (OperationConfig operation in recipe.operations)
            {
                // don't process serve convertors
                if (operation.convertor != serveConvertor)
                {
                    // The inventory's convertor data provides the cook time, so the same operation
                    // can take different times depending on the player's convertor.
                    ConvertorData convertorData = inventory.GetConvertorData(operation.convertor);
                    if (!s_MatchLists.ContainsKey(operation.convertor))
                    {
                        ConvertorConfig.MatchList matchList = new ConvertorConfig.MatchList(operation) { convertTime = convertorData.GetOperationCookTime(operation) };
                        List<ConvertorConfig.MatchList> matchLists = new List<ConvertorConfig.MatchList>() { matchList };
                        s_MatchLists.Add(operation.convertor, matchLists);
                    }
                    else
                    {
                        bool found = false;
                        foreach (ConvertorConfig.MatchList matchList in s_MatchLists[operation.convertor])
                        {
                            // Operations with equal inputs, as judged by ScrambledEquals, share
                            // one MatchList and their outputs are merged. One input set can
                            // therefore yield several outputs. The convertTime stays the one from
                            // the first operation seen.
                            if (matchList.inputs.ScrambledEquals(operation.inputs))
                            {
                                if (!matchList.outputs.Contains(operation.output))
                                {
                                    matchList.outputs.Add(operation.output);
                                }
                                found = true;
                                break;
                            }
                        }

                        // Inputs not seen before for this convertor start a new MatchList with its
                        // own cook time.
                        if (!found)
                        {
                            ConvertorConfig.MatchList newMatchList = new ConvertorConfig.MatchList(operation);
                            newMatchList.convertTime = convertorData.GetOperationCookTime(operation);
                            s_MatchLists[operation.convertor].Add(newMatchList);
                        }
                    }
                }
            }
        }
    }

    public static void InitializeServeMatchList(ConvertorConfig serveConvertor, List<RecipeConfig> levelRecipes)
    {
        // Uses the same grouping as InitializeConvertorsMatchLists but keeps only serve-convertor
        // operations. It adds to the existing dictionary without resetting it, so it must run
        // after that method.
        foreach (RecipeConfig order in levelRecipes)
        {
            foreach (OperationConfig operation in order.operations)
            {
                // serve convertor
                if (operation.convertor == serveConvertor)
                {
                    ConvertorData convertorData = inventory.GetConvertorData(operation.convertor);
                    if (!s_MatchLists.ContainsKey(operation.convertor))
                    {
                        ConvertorConfig.MatchList matchList = new ConvertorConfig.MatchList(operation) { convertTime = convertorData.GetOperationCookTime(operation) };
                        List<ConvertorConfig.MatchList> matchLists = new List<ConvertorConfig.MatchList>() { matchList };
                        s_MatchLists.Add(operation.convertor, matchLists);
                    }
                    else
                    {
                        bool found = false;
                        foreach (ConvertorConfig.MatchList matchList in s_MatchLists[operation.convertor])
                        {
                            if (matchList.inputs.ScrambledEquals(operation.inputs))
                            {
                                if (!matchList.outputs.Contains(operation.output))
                                {
                                    matchList.outputs.Add(operation.output);
                                }
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            ConvertorConfig.MatchList newMatchList = new ConvertorConfig.MatchList(operation);
                            newMatchList.convertTime = convertorData.GetOperationCookTime(operation);
                            s_MatchLists[operation.convertor].Add(newMatchList);
                        }
                    }
                }
            }
        }
    }

    public static void InitializeServeMatchList(ConvertorConfig serveConvertor)
    {
        // Builds the recipe list from the current level's orders the same way InitializeLevel
        // does, so `level` must be set.
        List<RecipeConfig> levelRecipes = new List<RecipeConfig>();
        foreach (var order in level.levelConfig.orders)
        {
            levelRecipes.Add(order.recipe);
        }
        InitializeServeMatchList(serveConvertor, levelRecipes);
    }

    public static void RemoveServeFromMatchList(ConvertorConfig serveConvertor)
    {
        // Removes every match list of the serve convertor at once. A missing entry is ignored.
        if (s_MatchLists.ContainsKey(serveConvertor))
        {
            s_MatchLists.Remove(serveConvertor);
        }
    }

    #endregion
    #region MatchList Actions
    public static List<ConvertorConfig.MatchList> GetConvertorMatchLists(ConvertorConfig convertor)
    {
        // Returns the stored list itself, so changes made by the caller alter the session's match
        // data. Returns null for a convertor without entries.
        if (s_MatchLists.ContainsKey(convertor))
        {
            return s_MatchLists[convertor];
        }
        return null;
    }
    public static ConvertorConfig.MatchList FindMatchList(ConvertorConfig convertor, List<FoodConfig> currentList, bool acceptAny = false)
    {
        ConvertorConfig.MatchList res = null;
        // The convertor must have an entry, because the indexer throws KeyNotFoundException
        // otherwise, unlike GetConvertorMatchLists.
        foreach (ConvertorConfig.MatchList item in s_MatchLists[convertor])
        {
            // Keeps the candidate with the most inputs among those whose inputs are all present in
            // currentList. On a tie, the earlier list wins. With lists {a} and {a,b} and
            // currentList [a,b], {a,b} is chosen.
            if (item.inputs.TrueForAll(x => currentList.Contains(x)))
            {
                if (res == null || res.inputs.Count < item.inputs.Count)
                {
                    res = item;
                }
            }
        }

        if (res == null)
        {
            return null;
        }

        // Once both containment checks pass, the counts can differ only through repeated items.
        // With currentList [a,a,b] and chosen inputs {a,b}, the count is 2 against 3, so acceptAny
        // returns a new MatchList built from the chosen one, while the strict path returns null.
        if (acceptAny)
        {
            if (currentList.TrueForAll(x => res.inputs.Contains(x)))
            {
                if (res.inputs.Count == currentList.Count)
                {
                    return res;
                }
                else
                {
                    return new ConvertorConfig.MatchList(res);
                }
            }
        }
        else
        {
            // The strict path needs the sizes to match as well. With currentList [a,b,c] and best
            // list {a,b}, the result is null.
            if (res.inputs.Count == currentList.Count)
            {
                return res;
            }
        }
        return null;
    }
    #endregion
    #endregion
    #region Extra
    public static List<RecipeConfig> GetAllRecipesSeenByPlayer(RegionConfig regionModel)
    {
        List<RecipeConfig> recipeConfigs = new List<RecipeConfig>();
        RegionData regionData = player.regions.Find(x => x.regionRef == regionModel);
        // Only levels marked as played contribute recipes. Each recipe is added once, in the order
        // it is first met.
        if (regionData != null)
        {
            foreach (var item in regionData.levelsUnlocked.FindAll(x => x.isPlayed))
            {
                List<RecipeConfig> levelRecipes = item.GetAllLevelRecipes();
                foreach (var recipe in levelRecipes)
                {
                    if (!recipeConfigs.Contains(recipe))
                    {
                        recipeConfigs.Add(recipe);
                    }
                }
            }
        }
        else
        {
            recipeConfigs = null;
        }
        // Both an unknown region and a region with no played recipes return null, never an empty
        // list, so callers check for null only.
        if (recipeConfigs != null && recipeConfigs.Count == 0)
        {
            recipeConfigs = null;
        }
        return recipeConfigs;
    }

    public static MegaRecipeData GetMegaRecipeData(MegaRecipeConfig megaRecipe)
    {
        MegaRecipeData megaRecipeData = null;
        // The loop does not stop at the first hit. If the same mega recipe id appears in several
        // regions, the last region's data is returned, and null if it appears in none.
        foreach (var item in player.regions)
        {
            var d = item.megaRecipes.Find(x => x.megaRecipeRef.id == megaRecipe.id);
            if (d != null)
            {
                megaRecipeData = d;
            }
        }
        return megaRecipeData;

    }
    public static LevelConfig GetLevelById(int levelId)
    {
        LevelConfig levelConfig = null;
        // Searches regions in game-manager order and returns the first level with the id, or null.
        foreach (var item in Base.gameManager.regions)
        {
            levelConfig = item.levels.Find(x => x.id == levelId);
            if (levelConfig != null)
            {
                break;
            }
        }
        return levelConfig;
    }

    #endregion

    #region Energy
    public static void InitializeEnergy()
    {
        s_energy.Current = player.energy;
        s_energy.Max = Base.gameManager.maxEnergyCap;
        // lastEnergyTime is stored as a Unix-time string and parsed back here to measure how long
        // the player was away.
        DateTime lastEnergyCheckTime = player.lastEnergyTime.UnixTimeToDateTime();
        DateTime currentTime = DateTime.UtcNow;
        double secondPassed = (currentTime - lastEnergyCheckTime).TotalSeconds;
        // Each full regeneration period adds 3 energy and moves the stored time forward by one
        // period, keeping the remainder. With a period of 600 s and 1500 s elapsed, the loop adds
        // 6 and advances 1200 s, leaving 300 s toward the next step. Exactly 600 s does not count,
        // because the comparison is strict.
        while (!s_energy.IsMax && secondPassed > Base.gameManager.regenerationTime)
        {
            s_energy.Current += 3;
            player.lastEnergyTime = (double.Parse(player.lastEnergyTime) + Base.gameManager.regenerationTime).ToString();
            secondPassed -= Base.gameManager.regenerationTime;
        }
        // When energy is full, the regeneration clock restarts at now, so time spent full is not
        // banked.
        if (s_energy.IsMax)
        {
            player.lastEnergyTime = DateTime.UtcNow.DateTimeToUnixTime().ToString();
            Base.gameManager.IsEnergyAdAvailable = true;
        }
        SaveEnergy();
    }

    public static void SaveEnergy()
    {
        // Every change to energy goes through here, so the profile on disk always mirrors the
        // in-memory counter.
        player.energy = s_energy.Current.ToInt();
        Base.gameManager.SaveProfile();
    }

    /** Regenerates the energy based on passed time. */
    public static void RegenerateEnergy(DateTime currentTime, Action<bool> callback)
    {
        // Adds a single point per call, and the callback fires only when a point was added. The
        // stored time is updated even when energy was already full.
        if (!s_energy.IsMax)
        {
            ++s_energy.Current;
            callback(true);
        }
        if (s_energy.IsMax)
        {
            Base.gameManager.IsEnergyAdAvailable = true;
        }
        player.lastEnergyTime = currentTime.DateTimeToUnixTime().ToString();
        SaveEnergy();
        Debug.Log(player.energy + "   " + s_energy);
    }

    public static int RequiredEnergy(LevelData data)
    {
        // isDueStarPassed is checked first, so a level with it set costs 2 whatever the other flag
        // says. Every other level costs 1.
        if (data.isDueStarPassed)
        {
            return 2;
        }
        else if (data.isUnoStarPassed)
        {
            return 1;
        }
        else
        {
            return 1;
        }
    }

    /** Checks whether the player's energy is enough to play the given type of level. */
    public static bool IsEnoughEnergy(LevelConfig.Type levelType) // DEPRICATED
    {
        // Normal levels need 1 energy and VIP levels need 2. Any other level type returns false.
        if (s_energy.IsZero)
        {
            return false;
        }
        switch (levelType)
        {
            case LevelConfig.Type.Normal:
                if (s_energy.Current >= 1)
                {
                    return true;
                }

                break;
            case LevelConfig.Type.VIP:
                if (s_energy.Current >= 2)
                {
                    return true;
                }

                break;
        }
        return false;
    }
    public static bool IsEnergyEnough()
    {
        // The cost comes from RequiredEnergy for the current `level`, which therefore must be set.
        if (s_energy.IsZero)
        {
            return false;
        }
        int requiredEnergy = RequiredEnergy(level);
        if (s_energy.Current >= requiredEnergy)
        {
            return true;
        }
        return false;
    }

    [System.Obsolete("Depricated beacuse of 3 star consumption")]
    /** Consumes the player's energy by the required amount for the given level type. */
    public static bool ConsumeEnergy(LevelConfig.Type levelType, Action<bool> callback) // DEPRICATED
    {
        // The callback always receives the same value the method returns, and it runs before the
        // return.
        if (s_energy.IsZero)
        {
            callback(false);
            return false;
        }
        switch (levelType)
        {
            case LevelConfig.Type.Normal:
                if (s_energy.Current >= 1)
                {
                    DecreaseEnergy(1);
                    callback(true);
                    return true;
                }

                break;
            case LevelConfig.Type.VIP:
                if (s_energy.Current >= 2)
                {
                    DecreaseEnergy(2);
                    callback(true);
                    return true;
                }

                break;
        }
        callback(false);
        return false;
    }
    public static bool ConsumeEnergy(Action<bool> callback)
    {
        if (s_energy.IsZero)
        {
            callback(false);
            return false;
        }
        // For example, a level with isDueStarPassed costs 2, so a player with 1 energy gets
        // callback(false) and nothing is deducted.
        int requiredEnergy = RequiredEnergy(level);
        if (s_energy.Current >= requiredEnergy)
        {
            DecreaseEnergy(requiredEnergy);
            callback(true);
            return true;
        }
        callback(false);
        return false;
    }
    public static void ConsumeEnergy(int amount)
    {
        // Unlike the callback overloads, this one deducts without checking the current amount.
        DecreaseEnergy(amount);
    }

    static void DecreaseEnergy(int number)
    {
        // Regeneration is timed from the moment energy drops below full, so a deduction from full
        // resets the stored time to now.
        if (s_energy.IsMax)
        {
            player.lastEnergyTime = DateTime.UtcNow.DateTimeToUnixTime().ToString();
        }
        s_energy.Current -= number;
        SaveEnergy();
        // After the deduction is saved, it notifies energy listeners and reports the amount spent
        // to analytics as an energy cost.
        Base.gameManager.energyRenegerateEvent.Invoke();
        AnalyticsManager.SendSinkResourceEventAdjust("energy", "Cost", number.ToString(), null);
    }
    #endregion

    #region Player Using
    public static void RemoveRecipeFromServeConvertorMatchList(RecipeConfig recipe)
    {
        // Needs serve-convertor match lists to be built and one of them to list the recipe's food.
        // Otherwise Find returns null and the call throws. Only the first matching list loses the
        // output.
        s_MatchLists[Base.gameManager.serveConvertor].Find(x => x.outputs.Contains(recipe.food)).outputs.Remove(recipe.food);
    }
    #endregion

    #region Currency
    public static void PurchaseItem(int cost, Action<bool> callback)
    {
        // The check is inclusive, so an exact balance can be spent: 100 coins with a cost of 100
        // leaves 0.
        if (player.totalCoins >= cost)
        {
            player.SetTotalCoin(player.totalCoins - cost, "KitchenManager_PurchaseItem");
            Base.gameManager.coinChangeEvent.Invoke();
            Base.gameManager.SaveProfile();
            callback(true);
        }
        else
        {
            callback(false);
        }
    }

    public static void AddResource(Shop.Currency.Type resourceType, int value)
    {
        // Only gold and gem are handled. Other currency types are ignored without saving.
        if (resourceType == Shop.Currency.Type.Gold)
        {
            AddGold(value, "KitchenManager_AddResource");
        }
        else if (resourceType == Shop.Currency.Type.Gem)
        {
            AddGem(value, "KitchenManager_AddResource");
        }
    }
    public static void AddGold(int amount, string sinkAndSourceEventType)
    {
        // A zero amount skips the event and the save. A negative amount lowers the balance with no
        // floor check.
        if (amount != 0)
        {
            Base.gameManager.player.SetTotalCoin(Base.gameManager.player.totalCoins + amount, sinkAndSourceEventType);
            Base.gameManager.coinChangeEvent.Invoke();
            Base.gameManager.SaveProfile();
        }
    }

    public static void AddGem(int amount, string sinkAndSourceEventType)
    {
        // Same rules as AddGold, applied to gems and the gem-change event.
        if (amount != 0)
        {
            Base.gameManager.player.SetTotalGem(Base.gameManager.player.totalGems + amount, sinkAndSourceEventType);
            Base.gameManager.gemChangeEvent.Invoke();
            Base.gameManager.SaveProfile();
        }
    }

    public static void AddCurrency(Shop.Currency currency, string sinkAndSourceEventType)
    {
        if (currency.type == Shop.Currency.Type.Gem)
        {
            AddGem(currency.value, sinkAndSourceEventType);
        }
        else if (currency.type == Shop.Currency.Type.Gold)
        {
            AddGold(currency.value, sinkAndSourceEventType);
        }
    }
    #endregion
    #region Mega Item
    public static void AddMegaIngredient(MegaIngredientConfig megaItem, int number)
    {
        // The first time a mega ingredient is found it gets a new record. After that, only its
        // count grows, and the profile is saved each time.
        MegaIngredientData megaIngredientData = Base.gameManager.player.megaIngredients.Find(x => x.megaIngredientRef.id == megaItem.id);
        if (megaIngredientData == null)
        {
            megaIngredientData = new MegaIngredientData(megaItem);
            Base.gameManager.player.megaIngredients.Add(megaIngredientData);
        }
        megaIngredientData.numberFound += number;
        Base.gameManager.SaveProfile();
    }

    #endregion

    #endregion
    #endregion

    #region Fields
    #region Association
    /// <summary>
    /// The backing fields for `region`, `regionData` and `level`. s_regionData is only a cache and
    /// is checked against s_region on every read.
    /// </summary>
    static RegionConfig s_region = null;
    static RegionData s_regionData = null;
    static LevelData s_level = null;
    #endregion
    #region In Game
    /// <summary>
    /// Loaded by InitializeEnergy and copied to player.energy by SaveEnergy. Its public `energy`
    /// view is cast to int.
    /// </summary>
    static TelreTro.ValueMax s_energy = new TelreTro.ValueMax();

    /// <summary>
    /// Maps each convertor to one match list per distinct input set. It is rebuilt per level, and
    /// the serve convertor's entries are added or removed separately.
    /// </summary>
    static Dictionary<ConvertorConfig, List<ConvertorConfig.MatchList>> s_MatchLists = new Dictionary<ConvertorConfig, List<ConvertorConfig.MatchList>>();

    /// <summary>
    /// Both sets are replaced on each level start by SetVisibleConvertors and
    /// SetVisibleIngredients.
    /// </summary>
    static HashSet<ConvertorConfig> visibleConvertors = new HashSet<ConvertorConfig>();
    static HashSet<FoodConfig> visibleIngredients = new HashSet<FoodConfig>();
    private static FoodPresenter s_currentSelectedFood = null;

    static List<VipClientData> s_vipClients = new List<VipClientData>();

    /// <summary>
    /// The parent RectTransform for every food spawned by CreateInGameFood.
    /// </summary>
    static RectTransform s_kitchen = null;
    #endregion
    #endregion
}
