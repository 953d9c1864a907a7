/*
 * Asset pairing one bonus kind (like, gold or XP) with an amount.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Items/Bonus Effects")]
public class BonusEffect : ScriptableObject
{
    public Type type;

    public float amount;

    public enum Type
    {
        ExtraLike,
        ExtraGold,
        ExtraXp
    }
}
