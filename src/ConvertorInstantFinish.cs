/*
 * Condition asset with no settings of its own; only its type marks it as ConvertorInstantFinish.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/Convertor Instant Finish")]
public class ConvertorInstantFinish : ConditionConfig
{
    public override Type type => Type.ConvertorInstantFinish;
}
