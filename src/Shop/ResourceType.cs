/*
 * Lists the shop's resource kinds; None is the first member, so it is the enum's default value.
 */
namespace Shop
{
    public enum ResourceType
    {
        None,
        Gem,
        Gold,
        MegaIngredient
    }
}
