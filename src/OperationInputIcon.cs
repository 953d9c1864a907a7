/*
 * Shows an input icon of a recipe step. Setup sets the food's sprite and caches the Button.
 * Tapping a raw ingredient disables the button and spawns categoryShowEffect over the category
 * slot that holds that food. One second later on UnityClock, the effect is destroyed and the
 * button is enabled again; taps on non-raw food do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperationInputIcon : MonoBehaviour
{
    private Button button;
    private FoodConfig food;
    public GameObject categoryShowEffect;

    public OperationInputIcon Setup(FoodConfig food)
    {
        this.food = food;
        GetComponent<Image>().sprite = food.image;
        button = GetComponent<Button>();
        return this;
    }

    public void OnClick()
    {
        if (food.state == FoodConfig.State.Raw)
        {
            button.interactable = false;
            var category = Base.gameManager.CurrentState.As<State_InGame>().GetCategorySlot(this.food);
            var effect = Instantiate(categoryShowEffect, this.transform, false);
            // The effect is parented to the icon but placed at the category slot's world position.
            effect.transform.position = category.transform.position;
            ServiceLocator.Find<LorviRa.Foundation.Unity.UnityClock>().Schedule(1f, delegate ()
            {
                Destroy(effect.gameObject);
                button.interactable = true;
            });
        }
    }
}
