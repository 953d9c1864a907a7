/*
 * Player state for one mega recipe: unlock and cooked flags and a level. The copy constructor
 * duplicates all four fields, sharing the config reference; CopyFrom loads saved profile progress,
 * keeps megaRecipeRef and returns this for chaining.
 */
using UnityEngine;

[System.Serializable]
public class MegaRecipeData
{
	public MegaRecipeConfig megaRecipeRef;

	public int megaRecipeLevel;
	public bool isUnlocked;
	public bool isCooked;

	public MegaRecipeData(MegaRecipeConfig megaRecipe, bool isUnlocked = false)
	{
		this.megaRecipeRef = megaRecipe;
		this.isUnlocked = isUnlocked;
	}

	public MegaRecipeData(MegaRecipeData megaRecipe)
	{
		this.megaRecipeRef = megaRecipe.megaRecipeRef;
		this.isUnlocked = megaRecipe.isUnlocked;
		this.isCooked = megaRecipe.isCooked;
		this.megaRecipeLevel = megaRecipe.megaRecipeLevel;
	}

	public MegaRecipeData CopyFrom(Profile.ProfileVer1.MegaRecipeProgressData megaRecipe)
	{
		this.isUnlocked = megaRecipe.isUnlocked;
		this.isCooked = megaRecipe.isCooked;
		this.megaRecipeLevel = megaRecipe.level;
		return this;
	}
}
