/*
 * Popup announcing a new recipe by name and image, which runs onCloseAction after it closes unless
 * the player opens the recipe details.
 */
using UnityEngine;
using UnityEngine.UI;
using TelreTro;

namespace LorviRa.Presentation.InGame
{
    public class Popup_NewRecipeNotification : GameState
    {
        public LocalText recipeNameText;

        public Image recipeImage;

        private RecipeConfig recipe;

        private System.Action onCloseAction;

        public Popup_NewRecipeNotification Setup(RecipeConfig recipe, System.Action onCloseAction)
        {
            this.recipe = recipe;
            this.onCloseAction = onCloseAction;
            this.recipeNameText.SetText(recipe.DisplayName);
            this.recipeImage.sprite = recipe.image;
            return this;
        }

        public void ShowRecipeDetails()
        {
            System.Action callback = onCloseAction;
            // Clearing the field before Close stops OnPostClosed from running the callback; it is
            // handed to Popup_ShowRecipe instead, so it is not run here.
            onCloseAction = null;
            this.Close();
            Base.gameManager.OpenPopup<Popup_ShowRecipe>().Setup(recipe, callback);
        }

        protected override void OnPostClosed()
        {
            onCloseAction?.Invoke();
        }
    }
}
