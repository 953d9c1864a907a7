/*
 * Condition asset of type NoTrash carrying a reward amount, default 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/No Trash")]
public class NoTrash : ConditionConfig
{
	public int reward = 1;

	public override Type type {
		get {
			return Type.NoTrash;
		}
	}
}
