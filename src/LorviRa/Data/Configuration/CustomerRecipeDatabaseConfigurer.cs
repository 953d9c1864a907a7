/*
 * An asset that feeds the customer–recipe relation database. Configure first sets the default
 * customer list, then adds each relation's recipe together with the customers tied to it.
 * RegisterSelf registers it with the ConfigurationManager for that database type.
 */
using System.Collections.Generic;
using UnityEngine;

using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Presentation;
using LorviRa.Presentation.CustomerPresentation;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/CustomerRecipeDatabaseConfigurer")]
    public class CustomerRecipeDatabaseConfigurer : ScriptableConfiguration,
                                                Configurer <CustomerRecipeRelationDatabase>
    {
        [System.Serializable]
        public struct Relation
        {
            public string editorName;
            public RecipeConfig recipe;
            public List <CustomerPresenter> customers;
        }
        
        public List <CustomerPresenter> defaultCustomers;
        public List <Relation> relations;

        public void Configure(CustomerRecipeRelationDatabase entity)
        {
            entity.SetDefaultCustomers(defaultCustomers);
            // Relations are added in list order, and a recipe listed twice is passed to Add twice.
            foreach(var relation in relations)
            {
                entity.Add(relation.recipe, relation.customers);
            }
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register <CustomerRecipeRelationDatabase> (this);
        }
    }
}
