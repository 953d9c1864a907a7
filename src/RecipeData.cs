/*
 * Pairs a recipe config with whether the player has unlocked it; recipes start locked by default.
 */
using UnityEngine;
using LorviRa.UserTutorial;

public class RecipeData
{
	public RecipeConfig recipeRef;
	public bool isUnlocked;

	public RecipeData(RecipeConfig recipe, bool isUnlocked = false)
	{
		recipeRef = recipe;
		this.isUnlocked = isUnlocked;
	}
}
