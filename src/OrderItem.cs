/*
 * Shows an order's recipe sprite and returns itself so the call can be chained.
 */
using UnityEngine;
using UnityEngine.UI;
using TelreTro;

public class OrderItem : Base
{
    public Image image;

    public OrderItem Setup(LevelConfig.Order order, int number)
    {
        image.sprite = order.recipe.image;
        return this;
    }
}
