/*
 * Holds the level's active customers and turns a recipe into a customer waiting on a timed order,
 * capped by MaximumActiveOrder. When an order is delivered or times out, the customer's callback
 * comes back here. It notifies listeners, propagates an event and removes the customer. Stop
 * blocks new orders and fires the all-customers-removed listeners once the list is empty, either
 * at once or when the last customer leaves.
 */
using System;
using System.Collections.Generic;
using LorviRa.Game.Gameplay.CustomerBehaviors;
using LorviRa.Utiltiy.Base;
using UnityEngine;

namespace LorviRa.Game.Gameplay
{
    public class LevelCustomerController
    {
        /// <summary>
        /// Defaults to 0, in which case the cap counts as reached even with no customers.
        /// </summary>
        public int MaximumActiveOrder { get; set; }

        private System.Action<Customer> onCustomerAdded = obj => { };
        private System.Action<Customer> onCustomerRemoved = obj => { };
        private System.Action<Customer> onCustomerServiced = obj => { };
        private System.Action<Customer> onCustomerMissed = obj => { };
        private System.Action<Customer> onCustomerOrderStarted = obj => { };
        private System.Action onAllCustomersRemoved = () => { };

        private List<Customer> currentActiveCustomers = new List<Customer>();
        /// <summary>
        /// Holds one instance of each behavior, each bound to this controller.
        /// </summary>
        private List<CustomerBehavior> customerBehaviors = new List<CustomerBehavior>();
        private bool isExternallyStopped = false;
        private RecipeConfig specialRecipe;
        private int specialRecipeBonusGold;

        public LevelCustomerController()
        {
            customerBehaviors.Add(new NormalCustomerBehavior(this));
            customerBehaviors.Add(new CheerfulCustomerBehavior(this));
            customerBehaviors.Add(new ImpatientCustomerBehavior(this));
            customerBehaviors.Add(new MoodyCustomerBehavior(this));
            customerBehaviors.Add(new PatientCustomerBehavior(this));
            customerBehaviors.Add(new RichCustomerBehavior(this));
        }

        public void Stop()
        {
            if (isExternallyStopped)
            {
                return;
            }

            isExternallyStopped = true;

            // With customers still waiting, the all-removed signal comes later from
            // RemoveCustomer.
            if (currentActiveCustomers.Count == 0)
            {
                onAllCustomersRemoved();
            }

            Debug.Log("Order Flow Stopped");
        }

        public void Start()
        {
            isExternallyStopped = false;
        }

        public void Clear()
        {
            // Customers dropped here are destroyed without firing the removed, served or missed
            // listeners.
            currentActiveCustomers.ForEach(c => { c.Destroy(); });
            currentActiveCustomers.Clear();

            // Listeners added through AddOnCustomerOrderStartedListener are not reset here and
            // remain after Clear.
            onCustomerAdded = obj => { };
            onCustomerRemoved = obj => { };
            onCustomerServiced = obj => { };
            onCustomerMissed = obj => { };
            onAllCustomersRemoved = () => { };
        }

        public void SetSpecialRecipe(RecipeConfig recipe, int bonusGold)
        {
            specialRecipe = recipe;
            specialRecipeBonusGold = bonusGold;
        }

        public bool CanNotAddAnyOrder()
        {
            return IsAvailableFoodsCapReached() || IsStopped();
        }

        private bool IsStopped()
        {
            return isExternallyStopped;
        }

        private bool IsAvailableFoodsCapReached()
        {
            // With MaximumActiveOrder 3 and three customers waiting, 3 >= 3 blocks a fourth.
            return currentActiveCustomers.Count >= MaximumActiveOrder;
        }

        public void AddCustomerFor(RecipeConfig recipe)
        {
            // The lifetime comes from the recipe. The order doesn't count down until something
            // calls the customer's StartOrder.
            FoodOrder foodOrder = new FoodOrder(recipe, recipe.baseLifeTime);

            if (IsSpecialRecipe(recipe))
            {
                foodOrder.SetBonusGold(specialRecipeBonusGold);
            }

            // Every customer added here gets the normal behavior.
            Customer customer = new Customer(new NormalCustomerBehavior(this), foodOrder,
                OnCustomerServiced, OnCustomerTimedOut);

            // Passes the delegate as it is now; because delegates are immutable, listeners added
            // to the controller afterwards don't reach this customer.
            customer.AddOnCustomerOrderStartedListener(onCustomerOrderStarted);

            currentActiveCustomers.Add(customer);
            onCustomerAdded(customer);

            ServiceLocator.Find<EventManager>().Propagate(new CustomerEnteredEvent(customer), this);
        }

        private bool IsSpecialRecipe(RecipeConfig recipe)
        {
            // With no special recipe set, specialRecipe is null, so no non-null recipe matches.
            return recipe == specialRecipe;
        }

        private void OnCustomerTimedOut(Customer customer)
        {
            Debug.Log("Order Timed Out: " + customer.Order().recipe.DisplayName);
            onCustomerMissed(customer);
            ServiceLocator.Find<EventManager>().Propagate(new CustomerMissedEvent(customer), this);
            RemoveCustomer(customer);
        }

        private void OnCustomerServiced(Customer customer)
        {
            Debug.Log("Order Delivered: " + customer.Order().recipe.DisplayName);
            onCustomerServiced(customer);
            ServiceLocator.Find<EventManager>().Propagate(new CustomerServicedEvent(customer), this);
            RemoveCustomer(customer);
        }

        private void RemoveCustomer(Customer customer)
        {
            // Removes the customer from the list first, so listeners and the all-removed check
            // below see the new count. Destroying it last stops its order's ticking.
            currentActiveCustomers.Remove(customer);
            onCustomerRemoved(customer);
            customer.Destroy();

            if (IsStopped() && currentActiveCustomers.Count == 0)
            {
                onAllCustomersRemoved();
            }
        }

        public void AddOnCustomerServicedListener(Action<Customer> callback)
        {
            onCustomerServiced += callback;
        }

        public void AddOnCustomerMissedListener(Action<Customer> callback)
        {
            onCustomerMissed += callback;
        }

        public void AddOnCustomerRemovedListener(Action<Customer> callback)
        {
            onCustomerRemoved += callback;
        }

        public void AddOnAllCustomersRemovedListener(Action callback)
        {
            onAllCustomersRemoved += callback;
        }

        public void AddOnCustomerAddedListener(Action<Customer> callback)
        {
            onCustomerAdded += callback;
        }

        public void AddOnCustomerOrderStartedListener(Action<Customer> callback)
        {
            onCustomerOrderStarted += callback;
        }

        public ICollection<Customer> ActiveCustomers()
        {
            // Returns the live list, not a copy, so behaviors looping over it must not add or
            // remove customers while doing so.
            return currentActiveCustomers;
        }

        public bool IsEmpty()
        {
            return currentActiveCustomers.IsEmpty();
        }
    }
}
