/*
 * Player inventory of converters and converter items. LoadInventoryItems loads every converter and
 * special item asset from Resources and runs their Setup, and InitializeConvertors then gives the
 * player one ConvertorData per loaded converter type. The remaining methods read and change the
 * player's converter and owned-item lists: upgrading raises a level, equipping sets the item on
 * the ConvertorData for the item's type, and availability compares an item's required stage with
 * the highest unlocked level.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryModel
{
    public List<ConvertorConfig> convertorConfigs;
    public List<SpecialConvertorItemConfig> specialItemConfigs;

    public Player player => Base.gameManager.player;

    public void LoadInventoryItems()
    {
        convertorConfigs = new List<ConvertorConfig>(Resources.LoadAll<ConvertorConfig>("GameObjects/ConvertorConfigs"));
        specialItemConfigs =
            new List<SpecialConvertorItemConfig>(
                Resources.LoadAll<SpecialConvertorItemConfig>("GameObjects/ConvertorItems/SpecialItems"));
        // Setup builds each item's attribute map, which later attribute reads need.
        convertorConfigs.ForEach(c => { c.Setup(); });
        specialItemConfigs.ForEach(c => { c.Setup(); });
    }

    public void InitializeConvertors()
    {
        InitializeCurrentConvertors();
    }

    /// <summary>
    /// Ensures the player has one ConvertorData per enum value that has a loaded config; missing types get a new entry at
    /// level -1 with nothing equipped. Existing entries are left untouched.
    /// </summary>
    private void InitializeCurrentConvertors()
    {
        var convertorTypes = (ConvertorConfig.Type[])(System.Enum.GetValues(typeof(ConvertorConfig.Type)));
        foreach (var convertorType in convertorTypes)
        {
            var convertor = player.currentConvertors.Find(x => x.convertorRef.type == convertorType);
            if (convertor == null)
            {
                // Yields null when no loaded config has this type, in which case no entry is
                // added.
                var v = convertorConfigs.Find(x => x.type == convertorType);
                if (v != null)
                    player.currentConvertors.Add(new ConvertorData(v, null));
            }
        }
    }

    /// <summary>
    /// Gives each converter with nothing equipped its default item when that item is free and its
    /// stage is unlocked. The level rises by one (-1 to 0 for a fresh entry), and CurrentLevelItem,
    /// which is the default item at level 0, is equipped.
    /// </summary>
    public void TryAddFreeDefaultConvertorItemsSoFar()
    {
        foreach (ConvertorData convertorData in player.currentConvertors)
        {
            if (convertorData.convertorItemRef == null &&
                convertorData.convertorRef.defaultConvertorItem.IsFree() &&
                IsItemAvailable(convertorData.convertorRef.defaultConvertorItem))
                UpgradeAndEquipConvertor(convertorData);
        }
    }

    /// <summary>
    /// Collects configs whose converter has nothing equipped and whose default item is paid and
    /// unlocked; each config passed in is expected to have a ConvertorData in the player's list.
    /// </summary>
    public ICollection<ConvertorConfig> UnOwnedPaidDefaultConvertorItemsSoFar(List<ConvertorConfig> convertors)
    {
        var notOwnedPaidConvertors = new List<ConvertorConfig>();

        foreach (var config in convertors)
        {
            var convertorData = GetConvertorData(config);

            if (convertorData.convertorItemRef == null &&
                !convertorData.convertorRef.defaultConvertorItem.IsFree() &&
                IsItemAvailable(convertorData.convertorRef.defaultConvertorItem))
                notOwnedPaidConvertors.Add(convertorData.convertorRef);
        }

        return notOwnedPaidConvertors;
    }

    /// <summary>
    /// Searches converter configs in load order, each checking its default item and then its
    /// upgrades, and falls back to special items; returns null when the id is found nowhere.
    /// </summary>
    public ConvertorItemConfig FindConvertorItem(int itemId)
    {
        foreach (var convertor in convertorConfigs)
        {
            var convertorItemConfig = convertor.FindUpgradeItem(itemId);
            if (convertorItemConfig != null)
                return convertorItemConfig;
        }

        return specialItemConfigs.Find(i => i.id == itemId);
    }

    public ConvertorConfig GetConvertorConfig(ConvertorConfig.Type convertorType)
    {
        var convertor = convertorConfigs.Find(x => x.type == convertorType);

        return convertor;
    }

    public ConvertorData GetConvertorData(ConvertorConfig convertor)
    {
        var convertorData = player.currentConvertors.Find(x => x.convertorRef == convertor);

        return convertorData;
    }

    public ConvertorData GetConvertorData(ConvertorConfig.Type convertorType)
    {
        return GetConvertorData(GetConvertorConfig(convertorType));
    }

    public void UpgradeConvertor(ConvertorData convertorData)
    {
        convertorData.convertorLevel++;
    }

    public void UpgradeAndEquipConvertor(ConvertorData convertorData)
    {
        UpgradeConvertor(convertorData);
        EquipItem(convertorData.CurrentLevelItem());
    }

    public void EquipNormalItem(ConvertorConfig convertorConfig)
    {
        EquipItem(GetConvertorData(convertorConfig).CurrentLevelItem());
    }

    public void EquipeSpecialItem(SpecialConvertorItemConfig specialConvertorItemConfig)
    {
        EquipItem(specialConvertorItemConfig);
    }

    public void EquipItem(ConvertorItemConfig item)
    {
        // Resolves the ConvertorData through the first loaded config of item.type; only the
        // equipped reference changes, not ownership or level.
        var convertorData = GetConvertorData(item.type);
        convertorData.convertorItemRef = item;
    }

    public bool IsItemOwned(ConvertorItemConfig item)
    {
        // Matches by id, so an asset with the same id counts as owned; AddItem relies on this to
        // skip duplicates.
        return player.ownedConvertorItems.Exists(x => x.id == item.id);
    }

    public void AddItem(ConvertorItemConfig item)
    {
        if (!IsItemOwned(item))
            player.ownedConvertorItems.Add(item);
    }

    public bool IsItemEquipped(ConvertorItemConfig item)
    {
        var convertorData = GetConvertorData(item.type);

        // Unlike ownership, equipping is compared by reference.
        return convertorData.convertorItemRef != null && convertorData.convertorItemRef == item;
    }

    public bool IsItemAvailable(ConvertorItemConfig item, bool ignoreUnoStar = true)
    {
        return IsMinRequiredLevelSatisfied(item.minRequiredStage, ignoreUnoStar);
    }

    public bool CanDisaplySpecialItem(SpecialConvertorItemConfig item)
    {
        return IsMinRequiredLevelSatisfied(item.displayMinStage);
    }

    public bool IsMinRequiredLevelSatisfied(LevelConfig level, bool ignoreUnoStar = true)
    {
        // Example: a required stage index of 5 with a highest unlocked index of 7 passes; with
        // ignoreUnoStar false, that highest level's isUnoStarPassed must also be set.
        var maxUnlockedLevelData = KitchenManagerUtility.GetMaxUnlockedLevelData();

        return level.levelIndex <= maxUnlockedLevelData.levelRef.levelIndex &&
               (ignoreUnoStar || maxUnlockedLevelData.isUnoStarPassed);
    }

    public string GetAnalyticalConvertorDatas()
    {
        var convertors = string.Empty;

        foreach (var d in player.currentConvertors)
            convertors += "[" + d.convertorRef.type.ToString() + "," + d.convertorLevel.ToString() + "],";

        return convertors;
    }
}
