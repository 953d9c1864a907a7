/// <summary>
/// Tag names for notification calls, each string equal to its field name, so the same tag is
/// spelled the same way everywhere.
/// </summary>
public static class GameNotificationTags {
    public static readonly string ShopUpgrade = "ShopUpgrade";
    public static readonly string ShopResource = "ShopResource";
    public static readonly string ShopItem = "ShopItem";
    public static readonly string CookingBookMegaRecipe = "CookingBookMegaRecipe";
    public static readonly string CookingBookMegaIngredient = "CookingBookMegaIngredient";
    public static readonly string RateUsNotification = "RateUsNotification";
}
