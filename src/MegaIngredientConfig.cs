/*
 * Asset for a mega ingredient that is also a GrantableType. Grant adds an amount to the
 * ConsumableInventory found through ServiceLocator, and OwnedAmount reads its stock count; both
 * key the inventory with a new ConsumableMegaIngredient wrapping this config.
 */
using LorviRa.Game;
using TelreTro;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Mega Kitchen/Mega Ingredient")]
public class MegaIngredientConfig : ScriptableObject, GrantableType
{

	public int id;
	[SpritePreview]
	public Sprite icon;

	public Type type = Type.Type1;
	[PersianPreview]
	public string displayName = string.Empty;
	public string displayName_en = string.Empty;

	public string DisplayName
	{
		get { return LocalizationService.IsEnglish ? displayName_en : displayName; }
	}

	/// <summary>
	/// sinkAndSourceEventType defaults to an empty string and is passed straight to inventory.Add.
	/// </summary>
	public void Grant(int amount, string sinkAndSourceEventType = "")
	{
		var inventory = ServiceLocator.Find<ConsumableInventory>();
		inventory.Add(new ConsumableMegaIngredient(this), amount, sinkAndSourceEventType);
	}

	public int OwnedAmount()
	{
		var inventory = ServiceLocator.Find<ConsumableInventory>();
		return inventory.GetStockNumber(new ConsumableMegaIngredient(this));
	}

	[System.Serializable]
	public enum Type
	{
		Type1 = 1,
		Type2 = 2,
		Type3 = 3,
		Type4 = 4,
		Type5 = 5,
	}

}
