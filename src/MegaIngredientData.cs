/*
 * Progress record pairing a mega ingredient config with how many were found; CopyFrom overwrites
 * only numberFound from saved profile data, leaving the reference unchanged.
 */
using UnityEngine;

[System.Serializable]
public class MegaIngredientData
{

	public MegaIngredientConfig megaIngredientRef;
	public int numberFound;

	public MegaIngredientData(MegaIngredientConfig megaIngredient)
	{
		megaIngredientRef = megaIngredient;
	}

	public MegaIngredientData(MegaIngredientConfig megaIngredient, int number)
	{
		megaIngredientRef = megaIngredient;
		numberFound = number;
	}

	public void CopyFrom(Profile.ProfileVer1.MegaIngredientsProgressData megaIngredientProgress)
	{
		numberFound = megaIngredientProgress.numberFound;
	}
}
