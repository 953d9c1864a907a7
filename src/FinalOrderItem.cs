/*
 * Shows an order's recipe image in a UI slot; Setup assigns and activates the image and returns
 * itself for chaining.
 */
using UnityEngine;
using UnityEngine.UI;

using LorviRa.Presentation;
using LorviRa.Game;

public class FinalOrderItem : Base
{
	public Image foodImage;
	public FinalOrderItem Setup(LevelConfig.Order order)
	{
		this.foodImage.sprite = order.recipe.image;
		this.foodImage.gameObject.SetActive(true);

		return this;
	} // end Setup
} // end FinalOrderItem
