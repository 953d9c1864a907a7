/*
 * Category asset with a preview sprite and an ingredient list that SortIngredients orders by each
 * entry's priority.
 */
using System;
using System.Collections.Generic;
using TelreTro;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Category")]
public class CategoryConfig : ContainerConfig
{
    [SpritePreview]
    public Sprite containerImage;

    public List<IngredientPlace> ingredients = new List<IngredientPlace>();

    [Serializable]
    public class IngredientPlace
    {
        public FoodConfig ingredient;
        public int priority;
    }

    public void SortIngredients()
    {
        // Sorts ascending, so priority 1 comes before 5; List.Sort is not stable, so entries with
        // equal priority may swap.
        ingredients.Sort(((x,y)=> x.priority - y.priority));
    }
}
