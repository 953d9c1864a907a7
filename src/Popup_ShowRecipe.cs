/*
 * A popup state that shows a recipe's image, name and numbered operations. Setup pauses the
 * in-game state and lays out the operation cards. Closing or Back unpauses the game, leaves the
 * state, sends analytics and then runs the callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using LorviRa.Foundation.SystemUtilities;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using LorviRa.Foundation.Base;
using UnityEngine.Events;
using TelreTro;
using System;
using LorviRa;


public class Popup_ShowRecipe : TelreTro.GameState
{
	public Image recipeImage;
	public LocalText recipeLabel;
	public RectTransform content;
	public OperationPresenter operationBaseItem;
	public List<Sprite> operationContainers;
	private System.Action callbackFunc;

	private RecipeConfig recipe;

	public Popup_ShowRecipe Setup(RecipeConfig recipe, Action callback)
	{
		this.recipe = recipe;
		callbackFunc = callback;

		PauseTheTime();

		// Content is sized to fit one template width per operation. For example, a width of 150
		// with 4 operations gives 600.
		content.SetAnchordWidth(operationBaseItem.rectTransform.rect.width * recipe.operations.Count);
		recipeImage.sprite = recipe.image;
		recipeLabel.SetText(recipe.DisplayName);
		
		for (int i = 0; i < recipe.operations.Count; i++)
		{
			// Container sprites cycle. With 3 sprites, operation index 4 uses sprite 1, and cards
			// are numbered from 1. operationContainers must be non-empty whenever the recipe has
			// operations.
			operationBaseItem.Clone(content).Setup(recipe.operations[i], operationContainers[i % operationContainers.Count], i + 1);
		}
		// The template is destroyed after cloning, leaving only the numbered copies in content.
		Destroy(operationBaseItem.gameObject);
		return this;
	}

	public void PauseTheTime()
	{
		if (Base.gameManager.CurrentState is State_InGame)
		{
			// Pauses only when the current state is State_InGame.
			Base.gameManager.CurrentState.As<State_InGame>().SetGamePause(true, true);
		}
	}

	public void ClosePopup()
	{
		if (Base.gameManager.CurrentState is State_InGame)
		{
			Base.gameManager.CurrentState.As<State_InGame>().SetGamePause(false, true);
		}
		// base.Back is called here instead of the override, which avoids recursing into
		// ClosePopup. The callback runs last.
		base.Back();
		AnalyticsManager.SendCookingBookEventsAdjust(LorviRa.AnalyticsEventType.BookBack, recipe.displayName_en);
		callbackFunc();
	}

	/// <summary>
	/// Routing Back through ClosePopup means back navigation also unpauses and runs the callback.
	/// </summary>
	public override void Back()
	{
		ClosePopup();
	}
}
