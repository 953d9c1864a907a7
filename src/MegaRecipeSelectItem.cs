/*
 * Grid cell for a mega recipe. Setup casts the recipe to a mega recipe and shows its image. If the
 * recipe is seen and has saved data, it also shows its new tag, notification, title and one star
 * per level; unseen recipes are grayed. OnClick passes the recipe to the callback given at setup.
 */
using System;
using LorviRa;
using LorviRa.Presentation;
using LorviRa.Presentation.Shop;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

public class MegaRecipeSelectItem : Base
{
    public Image foodImage;
    public Image newTagIcon;
    public Image notificationIcon;
    public LocalText foodTitle;

    public GameObject[] levelStars = new GameObject[5];

    MegaRecipeConfig data;
    Action<RecipeConfig> callbackFunc;

    public MegaRecipeSelectItem Setup(RecipeConfig recipe, bool isSeen, bool isNew, bool notifAvailable, Action<RecipeConfig> callback)
    {
        callbackFunc = callback;
        data = recipe.As<MegaRecipeConfig>();

        foodImage.sprite = data.image;
        var recipeData = KitchenManager.GetMegaRecipeData(data);
        if (isSeen)
        {
            // A seen recipe without saved data shows only its image, with no title, tags or stars.
            if (recipeData != null)
            {
                newTagIcon.gameObject.SetActive(isNew);
                notificationIcon.gameObject.SetActive(notifAvailable);

                // Turns on the first megaRecipeLevel stars; for example, level 3 activates stars
                // 0, 1 and 2.
                for (int i = 0; i < recipeData.megaRecipeLevel; i++)
                {
                    levelStars[i].SetActive(true);
                }

                foodTitle.SetText(data.DisplayName);
            }
        }
        else
        {
            foodImage.material = gameManager.grayScaleMaterial;
        }


        return this;
    }

    public void OnClick()
    {
        // When data is null, no callback runs and only a lock event with an empty name is logged.
        if (data != null)
        {
            Tutorial.Check(Tutorial.ConditionType.ButtonPressed, tag, gameManager.TutorialSequenceNumber);
            callbackFunc(data);
            AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookFoodDetail, data.displayName_en);
        }
        else
            AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookLock, string.Empty);
    }
}
