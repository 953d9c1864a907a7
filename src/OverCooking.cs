/*
 * Condition asset of type OverCooking with no settings beyond its type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/Over Cook")]
public class OverCooking : ConditionConfig
{
	public override Type type {
		get {
			return Type.OverCooking;
		}
	}
}
