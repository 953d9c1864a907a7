/*
 * Runtime state of one converter for the player: its config, its equipped item and an upgrade
 * level where -1 means not yet upgraded. Setup pulls the recipe match lists from KitchenManager,
 * and CanAccept and CanActive return false until it has run. Timing and slot values come from the
 * equipped item, or from the config's default item when none is equipped. The level helpers map
 * convertorLevel onto the default item and the ordered upgrade list.
 */
using System.Collections.Generic;
using Profile;
using UnityEngine;

public class ConvertorData
{
    public ConvertorConfig convertorRef;
    public ConvertorItemConfig convertorItemRef;
    public int convertorLevel = -1;
    private List<ConvertorConfig.MatchList> matchLists;

    public ConvertorData()
    {
    }

    public ConvertorData(ConvertorConfig convertorConfig, ConvertorItemConfig convertorItem, int level = -1)
    {
        convertorRef = convertorConfig;
        convertorItemRef = convertorItem;
        convertorLevel = level;
    }

    public ConvertorData Setup()
    {
        matchLists = KitchenManager.GetConvertorMatchLists(convertorRef);

        return this;
    }

    /// <summary>
    /// True if any match list could still take item: the current list is shorter than its inputs,
    /// holds fewer copies of item than it needs, and contains only its inputs. Example: with inputs
    /// [meat, meat, onion] and current [meat], meat is accepted (1 &lt; 3, 1 &lt; 2); with current
    /// [meat, meat], another meat fails 2 &lt; 2.
    /// </summary>
    public bool CanAccept(FoodConfig item, List<FoodConfig> currentList)
    {
        if (matchLists == null) return false;

        foreach (var match in matchLists)
            if (currentList.Count < match.inputs.Count && currentList.FindAll(x => x == item).Count <
                match.inputs.FindAll(x => x == item).Count && currentList.TrueForAll(x => match.inputs.Contains(x)))
                return true;

        return false;
    }

    /// <summary>
    /// Ready when some match list has the same count and each of its inputs appears in the current
    /// list; presence, not per-item count, is compared here.
    /// </summary>
    public bool CanActive(List<FoodConfig> currentList)
    {
        if (matchLists == null) return false;

        foreach (var match in matchLists)
            if (currentList.Count == match.inputs.Count && match.inputs.TrueForAll(x => currentList.Contains(x)))
                return true;

        return false;
    }

    public bool IsNotUpgraded()
    {
        return convertorLevel == -1;
    }

    public float GetOperationCookTime(OperationConfig operation)
    {
        var cookTime = 0.0f;
        var maxTime = 0.0f;
        var minTime = 0.0f;
        foreach (var food in operation.inputs)
        {
            var currentFoodCookTime = GetFoodCookTime(food);
            minTime = currentFoodCookTime < minTime ? currentFoodCookTime : minTime;
            maxTime = currentFoodCookTime > maxTime ? currentFoodCookTime : maxTime;
        }

        cookTime = minTime + maxTime;
        return cookTime;
    }

    public ConvertorItemConfig CurrentEquipedItem()
    {
        return convertorItemRef;
    }

    /// <summary>
    /// Falls back to the config's default item, so attribute reads work before anything is
    /// equipped.
    /// </summary>
    public ConvertorItemConfig CurrentEquipedItemOrDefault()
    {
        return CurrentEquipedItem() != null ? CurrentEquipedItem() : convertorRef.defaultConvertorItem;
    }

    public float GetFoodCookTime(FoodConfig food)
    {
        // An item without a WorkingTime attribute yields 1.
        return CurrentEquipedItemOrDefault().AttributeValue(ConvertorItemConfig.Attribute.Type.WorkingTime);
    }

    public float GetFoodSpoilTime(FoodConfig food)
    {
        return CurrentEquipedItemOrDefault().AttributeValue(ConvertorItemConfig.Attribute.Type.BurningTime);
    }

    public bool IsAvailable()
    {
        return convertorRef.defaultConvertorItem.IsAvailable();
    }

    public void CopyFrom(Profile.ProfileVer2.ConvertorProgressData convertorData)
    {
        convertorLevel = convertorData.level;
    }

    public bool HasUpgradeForLevel(int levelIndex)
    {
        return UpgradeForLevel(levelIndex) != null;
    }

    /// <summary>
    /// The default item is checked first, then upgrades in order; the first whose required stage
    /// index equals levelIndex is returned.
    /// </summary>
    public ConvertorItemConfig UpgradeForLevel(int levelIndex)
    {
        if (convertorRef.defaultConvertorItem.minRequiredStage.levelIndex == levelIndex)
            return convertorRef.defaultConvertorItem;

        foreach (var item in convertorRef.convertorUpgrades)
            if (item.convertorItem.minRequiredStage.levelIndex == levelIndex)
                return item.convertorItem;

        return null;
    }

    public bool NextUpgradeIsAvailable()
    {
        if (IsFullyUpgraded())
            return false;

        return Base.gameManager.inventoryModel.IsMinRequiredLevelSatisfied(NextUpgradeItem().minRequiredStage, true);
    }

    /// <summary>
    /// Level -1 yields the default item and level n yields upgrade entry n. With two upgrades,
    /// level 1 gives entry 1, and level 2 counts as fully upgraded.
    /// </summary>
    public ConvertorItemConfig NextUpgradeItem()
    {
        if (IsFullyUpgraded())
            return null;

        if (convertorLevel == -1)
            return convertorRef.defaultConvertorItem;

        return convertorRef.convertorUpgrades[convertorLevel].convertorItem;
    }

    /// <summary>
    /// Mirror of NextUpgradeItem: level 0 is the default item, level n is upgrade entry n - 1, and
    /// -1 yields null.
    /// </summary>
    public ConvertorItemConfig CurrentLevelItem()
    {
        if (convertorLevel == -1)
            return null;

        if (convertorLevel == 0)
            return convertorRef.defaultConvertorItem;

        var item = convertorRef.convertorUpgrades[convertorLevel - 1].convertorItem;

        return item;
    }

    public bool IsFullyUpgraded()
    {
        return convertorLevel >= convertorRef.convertorUpgrades.Count;
    }

    public bool HasItem()
    {
        return convertorItemRef != null;
    }

    public int SlotNumber()
    {
        // A missing Slots attribute reads as 1.0, which rounds to one slot.
        return Mathf.RoundToInt(CurrentEquipedItemOrDefault().AttributeValue(ConvertorItemConfig.Attribute.Type.Slots));
    }
}
