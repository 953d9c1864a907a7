/*
 * Builds the cuisines spread of the cooking book. It clears both pages, then clones one
 * SelectCuisinesItem per region in gameManager.regions, in list order, placing the first six on
 * the left page and the rest on the right. An item gets a badge when any of its region's recipe
 * ids appears in the mega-recipe or mega-ingredient notifications.
 */
using System;
using UnityEngine;

public class SelectCuisinesPrefab : Base
{
    public RectTransform leftPageContent;
    public RectTransform rightPageContent;
    public SelectCuisinesItem cuisineItemPrefab;

    public SelectCuisinesPrefab Setup(Action<RegionConfig> callback)
    {
        leftPageContent.RemoveChildren();
        rightPageContent.RemoveChildren();
        var notificationMega = ServiceLocator.Find<GameNotificationCenter>().GetNotifications(GameNotificationTags.CookingBookMegaRecipe);
        var notificationBase = ServiceLocator.Find<GameNotificationCenter>().GetNotifications(GameNotificationTags.CookingBookMegaIngredient);
        // With fewer than six regions, all go on the left page. With ten regions, indices 0–5 go
        // left and 6–9 go right. The right page has no upper limit.
        if (gameManager.regions.Count < 6)
        {
            foreach (var region in gameManager.regions)
            {
                // Notifications are strings, so recipe ids are compared in their ToString form.
                var isRecipeAvailable = notificationMega.Exists(x => region.recipes.Exists(y => y.id.ToString() == x)) || notificationBase.Exists(x => region.recipes.Exists(y => y.id.ToString() == x));
                cuisineItemPrefab.Clone(leftPageContent, false).Setup(region, isRecipeAvailable, callback);
            }
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                var isRecipeAvailable = notificationMega.Exists(x => gameManager.regions[i].recipes.Exists(y => y.id.ToString() == x)) || notificationBase.Exists(x => gameManager.regions[i].recipes.Exists(y => y.id.ToString() == x));
                cuisineItemPrefab.Clone(leftPageContent, false).Setup(gameManager.regions[i], isRecipeAvailable, callback);
            }

            for (int i = 6; i < gameManager.regions.Count; i++)
            {
                var isRecipeAvailable = notificationMega.Exists(x => gameManager.regions[i].recipes.Exists(y => y.id.ToString() == x)) || notificationBase.Exists(x => gameManager.regions[i].recipes.Exists(y => y.id.ToString() == x));
                cuisineItemPrefab.Clone(rightPageContent, false).Setup(gameManager.regions[i], isRecipeAvailable, callback);
            }
        }

        return this;
    }
}
