/*
 * Shows the opponent's delivered recipe image and then fires startAnimation, so listeners see the
 * new sprite. Destroy removes the whole GameObject, not just this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LorviRa.Data.Configuration;

namespace LorviRa.Presentation.PvP {
    public class OpponentDeliveryPresenter : MonoBehaviour
    {
        public Image recipeImage;
        public UnityEvent startAnimation;

        public void Setup(RecipeConfig recipe) 
        {
            recipeImage.sprite = recipe.image;
            startAnimation.Invoke();
        }

        public void Destroy()
        {
            Object.Destroy(gameObject);
        }
    }
}
