/*
 * Editor asset for one converter station: its type, icons, localized name and description, a
 * default item and an ordered list of upgrade items. Setup builds the attribute map of the default
 * item and of every upgrade entry that has an item, so it must run before their attributes are
 * read. FindUpgradeItem resolves an item id among those items, and the nested classes hold cook,
 * spoil, recipe-match and upgrade data.
 */
using System;
using System.Collections.Generic;
using TelreTro;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Items/Convertor")]
public class ConvertorConfig : ContainerConfig
{
    public Type type = Type.BBQ;
    public Sprite icon;
    public Sprite icon_2;
    public Sprite icon_3;

    [PersianPreview] public string displayName = string.Empty;

    public string displayName_en = string.Empty;

    [PersianPreview] public string description = string.Empty;

    public string description_en = string.Empty;
    public ConvertorItemConfig defaultConvertorItem;
    /// <summary>
    /// List order is upgrade order: ConvertorData treats entry k as the item reached at
    /// convertorLevel k + 1, with level 0 meaning the default item.
    /// </summary>
    public List<ConvertorUpgrade> convertorUpgrades = new List<ConvertorUpgrade>();

    public void Setup()
    {
        // The default item must be set, while upgrade entries without an item are skipped.
        defaultConvertorItem.Setup();
        convertorUpgrades.ForEach(c =>
        {
            if (c.convertorItem != null)
                c.convertorItem.Setup();
        });
    }

    public string DisplayName => LocalizationService.IsEnglish ? displayName_en : displayName;

    /// <summary>
    /// Checks the default item first, then upgrades in list order; the first id match wins, and
    /// null means no match.
    /// </summary>
    public ConvertorItemConfig FindUpgradeItem(int itemId)
    {
        if (defaultConvertorItem != null && defaultConvertorItem.id == itemId)
            return defaultConvertorItem;

        var item = convertorUpgrades.Find(u => u.convertorItem != null && u.convertorItem.id == itemId);
        if (item != null)
            return item.convertorItem;

        return null;
    }

    public string Description => LocalizationService.IsEnglish ? description_en : description;

    [Serializable]
    public class CookTime
    {
        public float time;
        public FoodConfig.CookGrade cookGrade = FoodConfig.CookGrade.Medium;
    }

    [Serializable]
    public class SpoilTime
    {
        public float time;
        public FoodConfig.SpoilGrade spoilGrade = FoodConfig.SpoilGrade.Normal;
    }

    [Serializable]
    public class MatchList
    {
        public float convertTime = 1f;
        public List<FoodConfig> inputs = new List<FoodConfig>();
        public List<FoodConfig> outputs = new List<FoodConfig>();

        /// <summary>
        /// Shares the source's input and output lists instead of copying them, and convertTime
        /// keeps its default of 1.
        /// </summary>
        public MatchList(MatchList match)
        {
            inputs = match.inputs;
            outputs = match.outputs;
        }

        /// <summary>
        /// Inputs are the operation's own list; outputs holds just the operation's single output.
        /// </summary>
        public MatchList(OperationConfig operation)
        {
            inputs = operation.inputs;
            outputs.Add(operation.output);
        }
    }


    [Serializable]
    public class ConvertorUpgrade
    {
        public int upgradeLevel;
        public ConvertorItemConfig convertorItem;
    }

    [Serializable]
    public enum Type
    {
        BBQ = 1,
        Board = 2,
        Grinder = 3,
        Knife = 4,
        Marination = 5,
        Oven = 6,
        Pan = 7,
        Pot = 8,
        Serve = 9,
        Furnace = 10
    }
}
