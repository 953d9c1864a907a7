/*
 * Maps a tutorial focus target to the scene GameObjects that match it. It scans all active
 * presenters of the relevant type and filters them on a flag or a reference. Every call performs a
 * fresh scene search, so the result reflects the scene at that moment.
 */
using LorviRa.Game.Gameplay;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LorviRa.UserTutorial
{
    public class GameEntityFinder
    {
        public List<GameObject> FindFocusableObject(Tutorial.FocusableObject focusableObject)
        {
            switch (focusableObject.type)
            {
                case Tutorial.FocusableObject.Type.BurntFood:
                    return FindBurntFoods();
                    
                case Tutorial.FocusableObject.Type.Convertor:
                    return FindConvertors(focusableObject.targetItem);

                case Tutorial.FocusableObject.Type.Trash:
                    return FindTrash();
            }

            // Any other type yields an empty list rather than null, so callers can iterate without
            // checking.
            return new List<GameObject>();
        }

        List<GameObject> FindBurntFoods()
        {
            var burntFoods = Object.FindObjectsOfType<FoodPresenter>().Where((FoodPresenter f) => f.IsBurnt);
            return burntFoods.Select((FoodPresenter i) => i.gameObject).ToList();
        }

        List<GameObject> FindConvertors(Object item)
        {
            // A convertor matches only when the focus object's targetItem equals its convertorRef.
            // All other convertors are skipped.
            var foodConvertors = Object.FindObjectsOfType<ConvertorPresenter>().Where((ConvertorPresenter f) => item.Equals(f.convertorRef));
            return foodConvertors.Select((ConvertorPresenter i) => i.gameObject).ToList();
        }

        List<GameObject> FindTrash()
        {
            // Trash is a food shelf flagged isTrash, not a separate presenter type.
            var foodShelves = Object.FindObjectsOfType<FoodShelfPresenter>().Where((FoodShelfPresenter f) => f.isTrash);
            return foodShelves.Select((FoodShelfPresenter i) => i.gameObject).ToList();
        }
    }
}
