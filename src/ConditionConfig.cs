/*
 * Base asset for level conditions. Each one holds an id, an icon, Persian and English name and
 * description text, and whether it counts as a winning or a special condition. The DisplayName and
 * Description getters pick the language through LocalizationService.
 */
using TelreTro;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/Condition")]
public class ConditionConfig : ScriptableObject
{
    [System.Serializable]
    public enum Type
    {
        DeliveryCombo,
        ActiveConvertorCombo,
        WastePenalty,
        NoRecipe,
        NoTrash,
        OverCooking,
        ConvertorInstantFinish,
    }

    [System.Serializable]
    public enum Effect
    {
        WinningCondition,
        SpecialCondition,
    }

    public int id;

    [SpritePreview] public Sprite icon;

    [PersianPreview] public string displayName = string.Empty;
    public string displayName_en = string.Empty;

    [PersianPreview] public string description = string.Empty;
    public string description_en = string.Empty;

    public Effect effect = Effect.SpecialCondition;

    /// <summary>
    /// Subclasses override this. A plain base asset reports the enum's default value,
    /// DeliveryCombo, because it is the member with value 0.
    /// </summary>
    public virtual Type type { get; private set; }

    public string DisplayName
    {
        get
        {
            return LocalizationService.IsEnglish ? displayName_en : displayName;
        }
    }

    public string Description
    {
        get
        {
            return LocalizationService.IsEnglish ? description_en : description;
        }
    }
}
