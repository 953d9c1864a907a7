/*
 * Per-client progress: the config reference, a done flag and extra recipes.
 */
using TelreTro;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VipClientData
{

	public VipClientConfig vipClientRef;
	public bool isDone;
	public List<RecipeConfig> extraRecipes = new List<RecipeConfig>();
}
