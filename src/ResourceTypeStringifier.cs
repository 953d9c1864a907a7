/*
 * Maps a ResourceType to a fixed display label. Gem and Gold have their own text, while
 * MegaIngredient and any other value return "NA".
 */
using Shop;

public static class ResourceTypeStringifier
{
    public static string Stringify(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Gem:
                return "الماس";
            case ResourceType.Gold:
                return "سکه";
            case ResourceType.MegaIngredient:
                return "NA";
            default:
                return "NA";
        }
    }
}
