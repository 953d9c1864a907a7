/*
 * Maps each recipe to the customer prefabs that may order it, with a default list for recipes that
 * have no mapping. The constructor hands itself to the ConfigurationManager for configuration. Add
 * and SetDefaultCustomers fill the data.
 */
using UnityEngine;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Presentation.CustomerPresentation;
using System.Collections.Generic;

namespace LorviRa.Presentation
{
    public class CustomerRecipeRelationDatabase : Service
    {
        private List<CustomerPresenter> defaultCustomers;
        private Dictionary<RecipeConfig, List<CustomerPresenter>> newRelations = new Dictionary<RecipeConfig, List<CustomerPresenter>>();

        public CustomerRecipeRelationDatabase()
        {

            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        public List<CustomerPresenter> CustomersFor(RecipeConfig recipe)
        {
            List<CustomerPresenter> value = null;
            newRelations.TryGetValue(recipe,out value);
            if (value == null)
            {
                Debug.LogErrorFormat("Can't find customer for recipe {0}", recipe.displayName_en);
                // Returns the default list itself, not a copy; it stays null until
                // SetDefaultCustomers has run.
                return defaultCustomers;
            }

            // A copy, so callers can reorder it without touching the stored mapping.
            return new List<CustomerPresenter>(value);
        }

        public void Add(RecipeConfig recipe, List<CustomerPresenter> customers)
        {
            if (newRelations.ContainsKey(recipe))
            {
                Debug.LogErrorFormat("Recipe {0} is already assigned", recipe.displayName_en);
            }
            // A duplicate is only logged: the later list replaces the earlier one, and the
            // caller's list is stored by reference.
            newRelations[recipe] = customers;
        }

        public void SetDefaultCustomers(List<CustomerPresenter> defaultCustomers)
        {
            this.defaultCustomers = defaultCustomers;
        }
    }
}
