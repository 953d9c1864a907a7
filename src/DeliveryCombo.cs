/*
 * Condition asset for delivery combos, holding hotBout, the minimum winning combo and a reward.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Condition/Delivery Combo")]
public class DeliveryCombo : ConditionConfig
{
    public int hotBout = 10;
    public int minComboWinning = 1;
    public int reward = 1;
    public override Type type => Type.DeliveryCombo;
}
