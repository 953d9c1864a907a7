/*
 * Drives the cooking book popup as a three-stage flow: a cuisines page listing regions, a dishes
 * page for the chosen region, and a recipe details page that is either normal or mega. Each stage
 * is a child panel set up with a callback into the next stage; it is shown while the previous
 * panel is hidden, and the back handlers reverse these steps. selectedRegion and currentRecipe
 * carry the current selection between stages. callbackFunc, supplied by the opener, runs when the
 * popup closes.
 */
using System;
using UnityEngine;
using TelreTro;
using LorviRa;

public class Popup_CookingBook : GameState
{
    public RectTransform content;
    public SelectCuisinesPrefab selectCuisinesPrefab;
    public SelectDishPrefab selectDishesPrefab;
    public NormalRecipeDetails normalRecipeDetailsPrefab;
    public MegaRecipeDetails megaRecipeDetailsPrefab;
    public RegionConfig selectedRegion;

    private RecipeConfig currentRecipe;
    private Action callbackFunc;
    public Popup_CookingBook Setup()
    {
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookOpen, null, "main_menu");
        selectCuisinesPrefab.Setup(OnSelectRegion).gameObject.SetActive(true);
        return this;
    }
    /// <summary>
    /// Stores the close callback, then shows the cuisines page through the plain Setup, which sends
    /// its own BookOpen event.
    /// </summary>
    public Popup_CookingBook Setup(Action callback)
    {
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookOpen, null, "main_menu");
        callbackFunc = callback;
        Setup();
        return this;
    }
    /// <summary>
    /// Opens straight at a mega recipe's details, skipping the cuisines and dishes pages.
    /// selectedRegion is taken from KitchenManager.region, so going back shows that region's
    /// dishes.
    /// </summary>
    public Popup_CookingBook Setup(MegaRecipeConfig megaRecipe, Action callback)
    {
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookOpen, null, "stage_popup");
        callbackFunc = callback;
        selectedRegion = KitchenManager.region;
        OnSelectRecipe(megaRecipe);
        return this;
    }
    void OnSelectRegion(RegionConfig region)
    {
        // A region opens only if the player's region list has an unlocked entry with the same id.
        // For a locked or missing region, a localized message is logged and the cuisines page
        // stays showing.
        var regionData = gameManager.player.regions.Find(x => x.regionRef.id == region.id && x.isUnlocked == true);
        if (regionData == null)
        {
            AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookLock, region.displayName_en);
            ServiceLocator.Find<LorviRa.Foundation.Base.Logging.InGameMessageLogger>().Log(LocalizationService.Get(111200));
            return;
        }
        selectedRegion = region;
        selectDishesPrefab.Setup(region, OnSelectRecipe).gameObject.SetActive(true);
        selectCuisinesPrefab.gameObject.SetActive(false);
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookCountry, region.displayName_en);
    }

    public void OnBackFromSelectDishes()
    {
        // Rebuilds the cuisines page, which re-reads notifications and sends another BookOpen
        // event, before the dishes panel is hidden.
        Setup();
        selectDishesPrefab.gameObject.SetActive(false);
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookBack, selectDishesPrefab.GetRegionName());
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, "BackFromSelectDish", gameManager.TutorialSequenceNumber);
    }

    void OnSelectRecipe(RecipeConfig recipe)
    {
        currentRecipe = recipe;
        // A mega recipe's details panel is told whether the recipe's id appears among the
        // mega-ingredient notifications.
        if (recipe.IsTypeOf<MegaRecipeConfig>())
        {
            var unseenMegaRecipes = ServiceLocator.Find<GameNotificationCenter>().GetNotifications(GameNotificationTags.CookingBookMegaIngredient);
            var isAvailable = unseenMegaRecipes.Exists(x => x == recipe.id.ToString());
            megaRecipeDetailsPrefab.Setup(recipe.As<MegaRecipeConfig>(), isAvailable).gameObject.SetActive(true);
        }
        else
        {
            normalRecipeDetailsPrefab.Setup(recipe).gameObject.SetActive(true);
        }

        selectDishesPrefab.gameObject.SetActive(false);
    }

    public void OnBackFromRecipeDetails()
    {
        // Rebuilds the dishes page for selectedRegion. Both detail panels are hidden because
        // either one may be the panel on screen.
        selectDishesPrefab.Setup(selectedRegion, OnSelectRecipe).gameObject.SetActive(true);
        normalRecipeDetailsPrefab.gameObject.SetActive(false);
        megaRecipeDetailsPrefab.gameObject.SetActive(false);
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookBack, currentRecipe.displayName_en);
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, "BackFromMegaRecipe", gameManager.TutorialSequenceNumber);
    }

    /// <summary>
    /// Close button path. Unlike Back, it does not check for an open tutorial popup, and it also
    /// reports the close to the tutorial.
    /// </summary>
    public void OnClose()
    {
        base.Back();
        callbackFunc?.Invoke();
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookClose);
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, "BackFromCookingBook", gameManager.TutorialSequenceNumber);
    }

    public override void Back()
    {
        // While a tutorial popup is open, Back does nothing: the popup stays open and callbackFunc
        // is not invoked.
        if (gameManager.GetPopupInstance<Popup_Tutorial>() != null)
        {
            return;
        }

        base.Back();
        callbackFunc?.Invoke();
        AnalyticsManager.SendCookingBookEventsAdjust(AnalyticsEventType.BookClose);
    }
}
