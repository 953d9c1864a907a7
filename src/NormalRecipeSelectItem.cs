/*
 * Grid cell for a normal recipe. Setup shows the image and, for a seen recipe, the title; unseen
 * recipes are grayed and marked inactive.
 */
using System;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using LorviRa.Foundation;
using LorviRa.Foundation.Base.Logging;
using LorviRa;

public class NormalRecipeSelectItem : Base
{
	bool isActive;
	public Image foodImage;
	public LocalText foodTitle;

	RecipeConfig data;
	Action<RecipeConfig> callbackFunc;


	public NormalRecipeSelectItem Setup (RecipeConfig recipe, bool isSeen, Action<RecipeConfig> callback)
	{
		callbackFunc = callback;
		data = recipe;

		foodImage.sprite = recipe.image;
		if (isSeen) {
			foodTitle.SetText (data.DisplayName);

			isActive = true;
		}
		else {
			foodImage.material = gameManager.grayScaleMaterial;
			isActive = false;
		}

        return this;
	}

	public void OnClick()
	{
		// Only a seen recipe reaches the callback. An unseen one shows a localized locked message
		// and logs a lock event, with an empty name when data is null.
		if (data != null && isActive){
			callbackFunc(data);
			AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookFoodDetail, data.displayName_en);
		}
		else {
			ServiceLocator.Find<InGameMessageLogger>().Log(LocalizationService.Get(111201));
			AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookLock, data != null ? data.displayName_en : string.Empty);
		}
	}
}
