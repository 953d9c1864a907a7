/*
 * Shows a region's recipes as a two-page spread of up to eight entries, four on the left page and
 * four on the right, and pages through them by swipe or by PageControl. Setup copies the region's
 * recipes, the player's seen recipes and both notification lists, computes the last page index,
 * then draws page zero. Paging only changes pageNumber and clears isPageUpdated. The redraw
 * happens in PageControl or in the next Update, which rebuild both pages from
 * GetCurrentPageRecipes. Each entry is a clone of the mega or the normal item, and it reports
 * clicks to the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorviRa;

public class SelectDishPrefab : Base
{
    public SwipeGestures swipeController;

    public RectTransform leftPageContent;
    public RectTransform rightPageContent;
    public NormalRecipeSelectItem normalRecipeItemPrefab;
    public MegaRecipeSelectItem megaRecipeItemPrefab;

    public Image leftFlagImage;
    public Image rightFlagImage;

    /// <summary>
    /// Zero-based index of the page on screen, kept within 0..maxPageNumber by the paging checks.
    /// </summary>
    private int pageNumber = 0;
    private int maxPageNumber = 0;
    /// <summary>
    /// False means the drawn pages no longer match pageNumber and must be redrawn. Only the end of
    /// UpdateCurrentPage sets it back to true.
    /// </summary>
    private bool isPageUpdated = false;
    private bool isMultiplePage = false;
    private RegionConfig data;
    private readonly int numberOfItemsInPage = 8;
    private List<RecipeConfig> allRecipes = new List<RecipeConfig>();
    private List<RecipeConfig> seenRecipes = new List<RecipeConfig>();
    private List<string> megaRecipeNotification = new List<string>();
    private List<string> megaIngredientNotification = new List<string>();
    private Action<RecipeConfig> callbackFunc;

    public SelectDishPrefab Setup(RegionConfig region, Action<RecipeConfig> callback)
    {
        allRecipes.Clear();
        callbackFunc = callback;
        data = region;
        rightFlagImage.sprite = leftFlagImage.sprite = data.flagImage;
        pageNumber = 0;
        isMultiplePage = false;
        maxPageNumber = 0;
        foreach (var recipe in data.recipes)
        {
            allRecipes.Add(recipe);
        }
        // UpdateCurrentPage checks this list for null, and in that case treats every recipe as
        // unseen.
        seenRecipes = KitchenManager.GetAllRecipesSeenByPlayer(data);
        if (allRecipes.Count > numberOfItemsInPage)
        {
            isMultiplePage = true;
            // Exact multiples round down: 16 recipes give 16/8 − 1 = 1 (pages 0 and 1), while 17
            // give 17/8 = 2. With eight or fewer recipes, paging stays off and maxPageNumber stays
            // 0.
            maxPageNumber = allRecipes.Count % numberOfItemsInPage == 0 ? allRecipes.Count / numberOfItemsInPage - 1 : allRecipes.Count / numberOfItemsInPage;
        }

        megaRecipeNotification = ServiceLocator.Find<GameNotificationCenter>().GetNotifications(GameNotificationTags.CookingBookMegaRecipe);
        megaIngredientNotification = ServiceLocator.Find<GameNotificationCenter>().GetNotifications(GameNotificationTags.CookingBookMegaIngredient);
        UpdateCurrentPage();

        return this;
    }

    private void UpdateCurrentPage()
    {
        leftPageContent.RemoveChildren();
        rightPageContent.RemoveChildren();

        var currentPageRecipes = GetCurrentPageRecipes();

        // The left page takes page indices 0–3, or fewer on a short page; with 3 recipes it takes
        // 0–2.
        var loop1Size = currentPageRecipes.Count < numberOfItemsInPage / 2 ? currentPageRecipes.Count : numberOfItemsInPage / 2;
        for (var i = 0; i < loop1Size; i++)
        {
            RecipeConfig currentItem = null;
            var isOpenedBefore = false;
            currentItem = currentPageRecipes[i];
            if (seenRecipes != null)
            {
                isOpenedBefore = seenRecipes.Contains(currentPageRecipes[i]);
            }

            if (currentItem.IsTypeOf<MegaRecipeConfig>())
            {
                // Mega items get two badge flags, each found by matching the recipe id as a string
                // against one notification list.
                var isMegaNotifAvailabel = megaRecipeNotification.Exists(x => x == currentItem.id.ToString());
                var isMegaIngredientNotifAvailable = megaIngredientNotification.Exists(x => x == currentItem.id.ToString());
                megaRecipeItemPrefab.Clone(leftPageContent, false).Setup(currentItem, isOpenedBefore, isMegaNotifAvailabel, isMegaIngredientNotifAvailable, callbackFunc);
            }
            else
            {
                normalRecipeItemPrefab.Clone(leftPageContent, false).Setup(currentItem, isOpenedBefore, callbackFunc);
            }
        }

        var loop2Size = currentPageRecipes.Count < numberOfItemsInPage ? currentPageRecipes.Count : numberOfItemsInPage;
        // The right page takes page indices 4–7. With four or fewer recipes on the page, loop2Size
        // is at most 4 and nothing is drawn here; with 6 recipes, indices 4 and 5 go right.
        for (var i = numberOfItemsInPage / 2; i < loop2Size; i++)
        {
            RecipeConfig currentItem = null;
            var isOpenedBefore = false;
            currentItem = currentPageRecipes[i];
            if (seenRecipes != null)
            {
                isOpenedBefore = seenRecipes.Contains(currentPageRecipes[i]);
            }

            if (currentItem.IsTypeOf<MegaRecipeConfig>())
            {
                var isMegaNotifAvailabel = megaRecipeNotification.Exists(x => x == currentItem.id.ToString());
                var isMegaIngredientNotifAvailable = megaIngredientNotification.Exists(x => x == currentItem.id.ToString());
                megaRecipeItemPrefab.Clone(rightPageContent, false).Setup(currentItem, isOpenedBefore, isMegaNotifAvailabel, isMegaIngredientNotifAvailable, callbackFunc);
            }
            else
            {
                normalRecipeItemPrefab.Clone(rightPageContent, false).Setup(currentItem, isOpenedBefore, callbackFunc);
            }
        }

        isPageUpdated = true;
    }

    private List<RecipeConfig> GetCurrentPageRecipes()
    {
        var result = new List<RecipeConfig>();
        var startIndex = pageNumber * numberOfItemsInPage;

        // Clamps the last page: with 17 recipes, page 2 starts at 16, and because 17 − 16 = 1 < 8,
        // endIndex is 17 and only one recipe is returned.
        var endIndex = allRecipes.Count - startIndex < numberOfItemsInPage ? allRecipes.Count : startIndex + numberOfItemsInPage;
        for (var i = startIndex; i < endIndex; i++)
        {
            result.Add(allRecipes[i]);
        }

        return result;
    }

    /// <summary>
    /// A negative direction goes back and a positive one goes forward. Zero, or a step past either
    /// end, leaves the page unchanged, yet a pending redraw still happens.
    /// </summary>
    public void PageControl(int direction)
    {
        if (isMultiplePage == true)
        {
            if (direction < 0 && pageNumber > 0)
            {
                pageNumber--;
                isPageUpdated = false;
                AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookPreviusePage, data.displayName_en);
            }
            else if (direction > 0 && pageNumber < maxPageNumber)
            {
                pageNumber++;
                isPageUpdated = false;
                AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookNextPage, data.displayName_en);
            }
        }

        if (isPageUpdated == false)
        {
            UpdateCurrentPage();
        }
    }

    void Update()
    {
        if (isMultiplePage == true)
        {
            // A right swipe goes to the previous page and a left swipe to the next, with the same
            // bounds as PageControl.
            if (swipeController.SwipeRight && pageNumber > 0)
            {
                pageNumber--;
                isPageUpdated = false;
                AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookPreviusePage, data.displayName_en);
            }
            else if (swipeController.SwipeLeft && pageNumber < maxPageNumber)
            {
                pageNumber++;
                isPageUpdated = false;
                AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookNextPage, data.displayName_en);
            }
        }

        // Any page change not yet drawn, whether from a swipe or from elsewhere, is drawn here by
        // the next frame.
        if (isPageUpdated == false)
        {
            UpdateCurrentPage();
        }
    }

    /// <summary>
    /// Returns an empty string before the first Setup, while no region is stored.
    /// </summary>
    public string GetRegionName()
    {
        if (data != null)
        {
            return data.displayName_en;
        }

        return string.Empty;
    }
}
