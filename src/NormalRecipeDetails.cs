/*
 * Detail page for a normal recipe. Setup fills the image, title and both descriptions, and keeps
 * the config so the show-recipe button can open the recipe popup and log its English name.
 */
using UnityEngine;
using TelreTro;
using UnityEngine.UI;
using LorviRa;

public class NormalRecipeDetails : Base
{
	public Image foodImage;
	public LocalText foodTitle;
	public LocalText foodShortDescription;
	public LocalText foodLongDescription;

	RecipeConfig data;


	public NormalRecipeDetails Setup (RecipeConfig recipe)
	{
		data = recipe;

		foodImage.sprite = data.image;
		foodTitle.SetText (data.DisplayName);
		foodShortDescription.SetText (data.ShortDescription);
		foodLongDescription.SetText (data.LongDescription);

        return this;
	}

	public void OnShowRecipeButtonClick()
	{
		gameManager.OpenPopup<Popup_ShowRecipe> ().Setup (data, () => { });
		//Analytics
		AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookRecipe, data.displayName_en);
	}

}
