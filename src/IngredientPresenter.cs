/*
 * Keeps one food of its configured FoodConfig ready in an ingredient slot. Whenever none is held,
 * Update creates a new one at the holder, scales it, marks it premium if the level lists it, and
 * adds it. Setup must set foodSource before the first Update, because creation reads it.
 * RemoveFood only forgets the food and does not call the base, so taking the food away makes a
 * fresh one appear on the next frame. Disabling the holder destroys the held food and clears the
 * selection if that food was selected.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each holder of ingredients in the category
/// </summary>
public class IngredientPresenter : FoodContainerPresenter
{
    public Image timeImage;
    private FoodPresenter currnetFood;
    private FoodConfig foodSource;
    private float creationTime;
    private bool isDisabled;
    public float foodScale = 1f;

    public override Vector2 foodPosition
    {
        get
        {
            // Adds the local positions of the category (the parent's grandparent), the parent and
            // the holder; for example (200, 0) + (0, -80) + (10, 10) gives (210, -70).
            var categoryPosition = (Vector2)parentRectTransform.parent.parent.AsRectTransform().localPosition;
            categoryPosition += (Vector2)parentRectTransform.localPosition;
            return categoryPosition + (Vector2)foodHolder.localPosition;
        }
    }

    public override void RemoveFood(FoodPresenter food)
    {
        if (currnetFood == food)
        {
            currnetFood = null;
        }
    }

    void OnDisable()
    {
        if (currnetFood == null)
            return;
        if (KitchenManager.CurrentSelectedFood == currnetFood)
        {
            KitchenManager.CurrentSelectedFood = null;
        }
        Destroy(currnetFood.gameObject);
    }

    //Setup required because ingredient could be created in runtime!
    public IngredientPresenter Setup(FoodConfig food, Vector2 position, bool isDisabled = false)
    {
        foodSource = food;
        this.isDisabled = isDisabled;
        return this;
    }

    void CreatNewIngredient()
    {
        // Created at the holder's world position converted into the kitchen's local space, with
        // isDisabled passed through.
        currnetFood = KitchenManager.CreateInGameFood(foodSource, KitchenManager.kitchen.InverseTransformPoint(foodHolder.position), isDisabled);
        if (foodScale != 1f)
            currnetFood.rectTransform.Scale(foodScale, foodScale, foodScale);
        if (KitchenManager.level.premiumIngredients.Contains(foodSource))
            currnetFood.SetPremium();
        AddFood(currnetFood);
    }

    void Update()
    {
        if (currnetFood != null)
            return;
        CreatNewIngredient();
    }
}
