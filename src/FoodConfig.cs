/*
 * Asset for one food item: an id, a sprite, a base price, two display names, and enums for
 * processing state, cook grade, spoil grade and type.
 */
using TelreTro;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Food")]
public class FoodConfig : ScriptableObject
{

	[HideInInspector]
	public static int idCounter = 1;

	[InspectorButton(100, "Generate Id", "GenerateId")]
	public int id;
	[SpritePreview()]
	public Sprite image;
	public int basePrice;
	[PersianPreview()]
	public string displayName = string.Empty;
	public string displayName_en = string.Empty;
	/// <summary>
	/// Picks displayName_en when LocalizationService.IsEnglish is true, otherwise displayName, with
	/// no fallback if the chosen one is empty.
	/// </summary>
	public string DisplayName
	{
		get { return LocalizationService.IsEnglish ? displayName_en : displayName; }
	}
	public State state = State.Raw;
	public CookGrade cookGrade = CookGrade.Medium;
	public SpoilGrade spoilGrade = SpoilGrade.Normal;
	public Type type = Type.Normal;

	[Serializable]
	public enum CookGrade
	{
		Slow = 0,
		Medium = 1,
		Fast = 2
	}

	[Serializable]
	public enum SpoilGrade
	{
		Short = 0,
		Normal = 1,
		Long = 2
	}

	/// <summary>
	/// State and Type start at 1, so their default value 0 names no member; the field initializers
	/// above supply valid starting values.
	/// </summary>
	[Serializable]
	public enum State
	{
		Raw = 1,
		Processed = 2,
		Final = 3
	}

	[Serializable]
	public enum Type
    {
        Normal = 1,
		VIP = 2,
		Event = 3,
		Secret = 4,
    }
}
