/*
 * Condition asset of type NoRecipe carrying a reward amount, default 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/No Recipe")]
public class NoRecipe : ConditionConfig
{
	public int reward = 1;

	public override Type type {
		get {
			return Type.NoRecipe;
		}
	}
}
