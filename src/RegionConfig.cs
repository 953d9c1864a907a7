/*
 * Editor asset for a region: the next region, a flag, prefab and resource paths, levels, recipes,
 * VIP clients, and reward and difficulty modifiers. DisplayName uses the same
 * English-or-unsuffixed choice as the recipe config.
 */
using System.Collections.Generic;
using UnityEngine;
using RalbeRio.ShapeRunner.Utility;
using TelreTro;

[CreateAssetMenu(menuName = "Game/Region")]
public class RegionConfig : ScriptableObject
{
    [InspectorButton(100, "Generate Id", "GenerateId", false)]
    public int id;

    /// <summary>
    /// This field carries the editor button attribute; its own value is not read here.
    /// </summary>
    [Button("Set new Recipes in levels", "SetNewRecipesInLevels")]
    public string temp;
    
    public RegionConfig nextRegion;
    
    [SpritePreview]
    public Sprite flagImage;

    public string kitchenPrefabCompletePath;
    public string VipKitchenPrefabCompletePath;

    public string mapPrefabPath;
    public string foodsPath;
    [PersianPreview]
    public string displayName = string.Empty;
    public string displayName_en = string.Empty;
    public List<LevelConfig> levels = new List<LevelConfig>();
    public List<RecipeConfig> recipes = new List<RecipeConfig>();

    public List<VipClientConfig> vipClients = new List<VipClientConfig>();

    public float coinRewardModifier = 1f;
    public float difficultyModifier = 1f;
    

    public string DisplayName
    {
        get
        {
            return LocalizationService.IsEnglish ? displayName_en : displayName;
            
        }
    }

    public bool IsAvailable()
    {
        // A region with no levels counts as unavailable, whatever its recipes or clients.
        return levels.Count > 0;
    }

}
