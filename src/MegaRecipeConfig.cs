/*
 * Asset for a mega recipe, a RecipeConfig whose constructor sets type to Mega, adding a cook
 * price, required mega ingredients and per-level upgrades with price, selling price, operation and
 * their own ingredient needs.
 */
using System.Collections.Generic;
using UnityEngine;
using TelreTro;
using LorviRa.Utiltiy.Base;
using LorviRa.Game;

[CreateAssetMenu(menuName = "Game/Mega Kitchen/Mega Recipe")]
public class MegaRecipeConfig : RecipeConfig
	
{
	public Shop.Currency cookPrice;
	public List<RequiredMegaIngredients> requiredMegaIngredients = new List<RequiredMegaIngredients>();
	public List<MegaRecipeUpgrade> megaRecipeUpgrades = new List<MegaRecipeUpgrade>();


	/// <summary>
	/// Runs after the base constructor, so Mega replaces any type set there.
	/// </summary>
	public MegaRecipeConfig():base()
    {
		this.type = Type.Mega;
    }

	[System.Serializable]
	public class RequiredMegaIngredients
	{
		public MegaIngredientConfig megaIngredient;
		public int number;
	}

	[System.Serializable]
	public class MegaRecipeUpgrade
	{
		public int upgradeLevel;
		public Shop.Currency upgradePrice;
		public int sellingPrice;
		public OperationConfig operation;
		public List<RequiredMegaIngredients> requiredMegaIngredients = new List<RequiredMegaIngredients>();
	}

}
