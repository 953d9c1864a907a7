/*
 * Condition asset for the active-convertor combo, which reports its type through an override and
 * holds its thresholds and reward.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/Active Convertor Combo")]
public class ActiveConvertorCombo : ConditionConfig
{
    public int minActive = 1;
    public int minActiveWinning = 1;
    public int reward = 1;
    public override Type type => Type.ActiveConvertorCombo;
}
