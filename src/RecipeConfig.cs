/*
 * Editor asset describing a recipe: its food, base lifetime, image, type, ordered operations, and
 * unsuffixed and English texts. Each display property returns the English field when the
 * localization service reports English, and the unsuffixed field otherwise.
 */
using System.Collections.Generic;
using RalbeRio.ShapeRunner.Utility;
using TelreTro;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Recipe")]
public class RecipeConfig : ScriptableObject
{
    [InspectorButton(100, "Generate Id", "GenerateId", false)]
    public int id;

    public FoodConfig food;
    
    public float baseLifeTime;

    [SpritePreview]
    public Sprite image;
    [PersianPreview]
    public string displayName = string.Empty;
    
    public string displayName_en = string.Empty;

    [System.Serializable]
    public enum Type
    {
        /// <summary>
        /// Numbering starts at 1, so Mega is 2 and Secret is 3; a value of 0 matches no member.
        /// </summary>
        Normal = 1,
        Mega,
        Secret,
    }

    public Type type = Type.Normal;
    
    [PersianPreview]
    public string shortDescription = string.Empty;
    public string shortDescription_en = string.Empty;
    [PersianPreview]
    public string longDescription = string.Empty;
    public string longDescription_en = string.Empty;
    public List<OperationConfig> operations = new List<OperationConfig>();

    public string DisplayName
    {
        get
        {
            return LocalizationService.IsEnglish ? displayName_en : displayName;
            
        }
    }
    
    public string ShortDescription
    {
        get
        {
            return LocalizationService.IsEnglish ? shortDescription_en : shortDescription;
            
        }
    }
    
    public string LongDescription
    {
        get
        {
            return LocalizationService.IsEnglish ? longDescription_en : longDescription;
            
        }
    }

    public override string ToString()
    {
        // Uses both names whatever the current language, unlike DisplayName.
        return displayName + " " + displayName_en;
    }
}
