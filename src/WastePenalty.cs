/*
 * Condition asset of type WastePenalty holding a maximum waste unit count and a reward, both
 * default 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/Waste Penalty")]
public class WastePenalty : ConditionConfig
{
	public int maxWasteUnit = 1;
	public int reward = 1;

	public override Type type {
		get {
			return Type.WastePenalty;
		}
	}
}
