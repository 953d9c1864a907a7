/*
 * Fills a strip with one tile per ingredient of a category and sizes its frame to fit, then
 * empties it again on close. ShowCategory and CloseCategory both clear the old tiles before
 * resizing. IsOpen and GetCategory report the state these two set, and closing also broadcasts an
 * IngredientCategoryClosedEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class CategoryPresenter : Base
{
    public RectTransform categoryContainer;
    public RectTransform categoryContent;
    public IngredientPresenter ingredientPrefab;

    private CategoryConfig category;
    private readonly float tileWidth = 75;
    private readonly float borderAmount = 50;

    private bool isOpen;

    public void ShowCategory(List<FoodConfig> ingredients, CategoryConfig category)
    {
        categoryContent.RemoveChildren();
        SetCategoryContainer(ingredients.Count);
        foreach (var ingredient in ingredients)
        {
            var ingredientViewer = ingredientPrefab.Clone<IngredientPresenter>(categoryContent);
            ingredientViewer.Setup(ingredient, Vector2.zero, false);
        }
        this.category = category;
        isOpen = true;
    }

    public void CloseCategory()
    {
        categoryContent.RemoveChildren();
        SetCategoryContainer(0);
        category = null;
        isOpen = false;
        
        ServiceLocator.Find<EventManager>().Propagate(new IngredientCategoryClosedEvent(null), this);        
    }

    /// <summary>
    /// The content width is tileWidth per item. The container adds one borderAmount only when there
    /// is at least one item: 4 items give content 300 and container 350, while 0 gives 0 for both.
    /// </summary>
    public void SetCategoryContainer(int ingredientNumbers)
    {
        categoryContainer.SetAnchordWidth(ingredientNumbers * tileWidth + (ingredientNumbers == 0 ? 0 : 1) * borderAmount);
        categoryContent.SetAnchordWidth(ingredientNumbers * tileWidth);
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    public CategoryConfig GetCategory()
    {
        return category;
    }
}
