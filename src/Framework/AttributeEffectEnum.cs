/// <summary>
/// What a table style changes; the same kinds as BonusEffect.Type.
/// </summary>
public enum AttributeEffectEnum
{
    Like,
    Gold,
    Xp
}
