/*
 * Detail page for one mega recipe. Setup fills the texts and image, rebuilds one ingredient icon
 * per requirement, and picks a locked, unlocked-uncooked or cooked presentation from the saved
 * recipe data. It then consumes the recipe's notification. Cooking checks every stock, consumes
 * the ingredients, marks the recipe cooked and saves, then plays a dish animation behind an input
 * blocker. When the animation ends, Setup runs again to redraw the page. If stock is short, the
 * resource shop opens on the mega ingredient tab instead.
 */
using System;
using System.Collections;
using LorviRa;
using LorviRa.Foundation;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Presentation;
using TelreTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MegaRecipeDetails : Base
{
    public Image foodImage;
    public LocalText foodTitle;
    public LocalText foodShortDescription;
    public LocalText foodLongDescription;

    [Header("Mega Ingredients")]
    public RectTransform megaIngredientsContent;
    public MegaIngredientIcon megaIngredientPrefab;

    [Space(10)]
    public Image notificationIcon;
    public Image megaRecipeIcon;

    /// <summary>
    /// Each Setup call fires exactly one of these, matching the locked, unlocked-uncooked or cooked
    /// state.
    /// </summary>
    [Header("Unity Events")]
    public UnityEvent onLocked;
    public UnityEvent onUnlocked;
    public UnityEvent onCooked;

    public UnityEngine.UI.Button cookButton;
    /// <summary>
    /// Input blocker shown while the cook animation plays.
    /// </summary>
    public GameObject untouchable;

    private MegaRecipeConfig data;
    /// <summary>
    /// Saved state for data; OnCookButtonClick writes isCooked on this object before saving the
    /// profile.
    /// </summary>
    private MegaRecipeData megaRecipeData;

    public MegaRecipeDetails Setup(MegaRecipeConfig recipe, bool notifAvailable)
    {
        data = recipe;
        notificationIcon.gameObject.SetActive(notifAvailable);

        megaRecipeData = KitchenManager.GetMegaRecipeData(data);

        foodImage.sprite = data.image;
        foodTitle.SetText(data.DisplayName);
        foodShortDescription.SetText(data.ShortDescription);
        foodLongDescription.SetText(data.LongDescription);
        // Rebuilt on every Setup so stock counts stay current, for example after cooking consumes
        // ingredients and Setup runs again.
        SetRequiredMegaIngredients();
        if (megaRecipeData.isUnlocked)
        {
            if (megaRecipeData.isCooked)
                SetPageToCookedState();
            else
                SetPageToUnlockedUncooked();
        }
        else
        {
            SetPageToLockedState();
        }

        ServiceLocator.Find<GameNotificationCenter>().Consume(GameNotificationTags.CookingBookMegaRecipe, data.id.ToString());

        return this;
    }

    private void SetPageToCookedState()
    {
        // Clears a grayscale material left from an earlier state, since the page is redrawn in
        // place after cooking.
        foodImage.material = null;
        onCooked.Invoke();
    }

    private void SetPageToUnlockedUncooked()
    {
        // The food image stays gray until cooked; megaRecipeIcon is not touched in this state.
        foodImage.material = gameManager.grayScaleMaterial;
        onUnlocked.Invoke();
    }

    private void SetPageToLockedState()
    {
        megaRecipeIcon.material = gameManager.grayScaleMaterial;
        foodImage.material = gameManager.grayScaleMaterial;
        onLocked.Invoke();
    }

    private void SetRequiredMegaIngredients()
    {
        // Clears earlier icons so repeated Setup calls don't stack duplicates.
        megaIngredientsContent.RemoveChildren();
        foreach (var requiredMegaIngredints in data.requiredMegaIngredients)
        {
            var icon = megaIngredientPrefab.Clone<MegaIngredientIcon>(megaIngredientsContent);
            icon.Setup(requiredMegaIngredints.megaIngredient, requiredMegaIngredints.number);
        }
    }


    public void OnCookButtonClick()
    {
        //Analytics
        AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookShopRecipe, data.displayName_en);

        // A locked recipe shows a localized message and returns before any stock check,
        // consumption or tutorial check.
        if (!megaRecipeData.isUnlocked)
        {
            ServiceLocator.Find<InGameMessageLogger>().Log(LocalizationService.Get(111202));
            return;
        }


        // Every requirement is checked before any is consumed, so a short stock never causes a
        // partial deduction.
        if (CheckMegaRecipeRequirements())
        {
            foreach (var requiredMegaIngredints in data.requiredMegaIngredients)
            {
                ServiceLocator.Find<ConsumableInventory>().Consume(new ConsumableMegaIngredient(requiredMegaIngredints.megaIngredient), requiredMegaIngredints.number, "MegaRecipeDetails");
            }

            // Marked and saved before the animation starts, so the cooked state is stored even if
            // the animation never completes.
            megaRecipeData.isCooked = true;
            gameManager.SaveProfile();

            untouchable.SetActive(true);
            StartCoroutine(ShowNewMegaDishAnimation(() => {
                ServiceLocator.Find<GameNotificationCenter>().Consume(GameNotificationTags.CookingBookMegaIngredient, data.id.ToString());

                Setup(data, false);
            }));
            ServiceLocator.Find<GameSoundService>().PlayMegaRecipeCook();
        }
        else
        {
            // The event names only the first requirement's ingredient, whichever one is actually
            // short.
            ServiceLocator.Find<EventManager>().Propagate(new NotEnoughMegaIngredientEvent(data.requiredMegaIngredients[0].megaIngredient), this);
            gameManager.OpenPopup<LorviRa.Presentation.Shop.Resource.Popup_Resources>().Setup(delegate
            {
                
            }, "Cooking_Book").GoToResource(Shop.ResourceType.MegaIngredient);
        }
        // Reached by both the cooked and the short-stock paths, but not by the locked path.
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, cookButton.tag, gameManager.TutorialSequenceNumber);


    }

    /// <summary>
    /// Returns false at the first requirement the inventory doesn't hold in the needed number; an
    /// empty requirement list returns true.
    /// </summary>
    private bool CheckMegaRecipeRequirements()
    {
        foreach (var requiredMegaIngredint in data.requiredMegaIngredients)
        {
            if (!ServiceLocator.Find<ConsumableInventory>().Has(new ConsumableMegaIngredient(requiredMegaIngredint.megaIngredient), requiredMegaIngredint.number))
            {
                return false;
            }
        }

        return true;
    }

    public void OnShowRecipeButtonClick()
    {
        gameManager.OpenPopup<Popup_ShowRecipe>().Setup(data, () => { });
        //Analytics
        AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookRecipe, data.displayName_en);
    }

    IEnumerator ShowNewMegaDishAnimation(Action callback)
    {
        // The start point is the mega recipe icon's anchored position plus its parent's anchored
        // position.
        var megaDish = gameManager.foodPrefab.Clone<FoodPresenter>(rectTransform).Setup(data.food, megaRecipeIcon.rectTransform.anchoredPosition + megaRecipeIcon.rectTransform.parent.AsRectTransform().anchoredPosition);

        megaDish.rectTransform.Scale(0.17f, 0.17f, 0.17f);
        megaDish.image.SetNativeSize();
        // Sorted 10 above the current popup's canvas so the dish draws over the popup.
        megaDish.GetComponent<Canvas>().sortingOrder = gameManager.CurrentPopup.GetComponent<Canvas>().sortingOrder + 10;

        yield return new WaitForSeconds(0.1f);

        var firstSpeed = 2.1f;
        var secondSpeed = 2.4f;
        var initScale = megaDish.rectTransform.localScale;

        // First phase: move to the zero point while growing to 0.5 scale. The WaitWhile below
        // resumes only when both activate flags read false.
        megaDish.serveAnimation.initPosition = megaDish.rectTransform.anchoredPosition;
        megaDish.serveAnimation.finalPoisiotn = Vector2.zero;
        megaDish.serveAnimation.moveTimer = 0;
        megaDish.serveAnimation.moveTotalTime = 1;
        megaDish.serveAnimation.moveSpeed = firstSpeed;
        megaDish.serveAnimation.activateMove = true;

        megaDish.serveAnimation.initScale = megaDish.rectTransform.localScale;
        megaDish.serveAnimation.finalScale = new Vector2(0.5f, 0.5f);
        megaDish.serveAnimation.scaleTimer = 0;
        megaDish.serveAnimation.scaleTotalTime = 1;
        megaDish.serveAnimation.scaleSpeed = firstSpeed;
        megaDish.serveAnimation.activateScale = true;

        yield return new WaitWhile(() => megaDish.serveAnimation.activateMove || megaDish.serveAnimation.activateScale);

        // Second phase: a slow grow to 0.6 alongside the cook animation, with the position
        // unchanged.
        megaDish.serveAnimation.initScale = megaDish.rectTransform.localScale;
        megaDish.serveAnimation.finalScale = new Vector2(0.6f, 0.6f);
        megaDish.serveAnimation.scaleTimer = 0;
        megaDish.serveAnimation.scaleTotalTime = 1;
        megaDish.serveAnimation.scaleSpeed = 0.4f;
        megaDish.serveAnimation.activateScale = true;
        megaDish.MegaDishCookAnimation(true);

        yield return new WaitWhile(() => megaDish.serveAnimation.activateScale);

        // Third phase: fly to the food image's combined position and shrink back to the scale
        // captured before the first phase.
        megaDish.serveAnimation.initPosition = megaDish.rectTransform.anchoredPosition;
        megaDish.serveAnimation.finalPoisiotn = foodImage.rectTransform.anchoredPosition + foodImage.rectTransform.parent.AsRectTransform().anchoredPosition;
        megaDish.serveAnimation.moveTimer = 0;
        megaDish.serveAnimation.moveTotalTime = 1;
        megaDish.serveAnimation.moveSpeed = secondSpeed;
        megaDish.serveAnimation.activateMove = true;

        megaDish.serveAnimation.initScale = megaDish.rectTransform.localScale;
        megaDish.serveAnimation.finalScale = initScale;
        megaDish.serveAnimation.scaleTimer = 0;
        megaDish.serveAnimation.scaleTotalTime = 1;
        megaDish.serveAnimation.scaleSpeed = secondSpeed;
        megaDish.serveAnimation.activateScale = true;

        yield return new WaitWhile(() => megaDish.serveAnimation.activateMove || megaDish.serveAnimation.activateScale);

        // The dish is destroyed and the blocker lifted before the callback, which calls Setup to
        // redraw the page.
        megaDish.gameObject.DestroyNow();

        untouchable.SetActive(false);

        callback();
    }
}
