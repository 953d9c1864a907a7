/*
 * Asset for a VIP client: an id, a picture, a reward, a rarity, a list of mega recipes and a
 * display name chosen by LocalizationService.IsEnglish.
 */
using System.Collections.Generic;
using UnityEngine;
using TelreTro;
using LorviRa.Utiltiy.Base;
using LorviRa.Data;
using LorviRa.Game;

[CreateAssetMenu(menuName = "Game/Mega Kitchen/VIP Client")]
public class VipClientConfig : ScriptableObject
{
	public int id;
	[SpritePreview]
	public Sprite picture;
	public int reward;

	[PersianPreview]
	public string displayName = string.Empty;
	public string displayName_en = string.Empty;
	public string DisplayName
	{
		get { return LocalizationService.IsEnglish ? displayName_en : displayName; }
	}

	/// <summary>
	/// description has a single field, with no English pair or language switch like DisplayName.
	/// </summary>
	[PersianPreview]
	public string description = string.Empty;
	public Rarity rarity = Rarity.Rare;
	public List<MegaRecipeConfig> megaRecipes = new List<MegaRecipeConfig>();

	[System.Serializable]
	public enum Rarity
	{
		Rare = 1,
		Epic = 2,
		Legandary = 3,
	}
}
