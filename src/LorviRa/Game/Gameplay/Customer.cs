/*
 * Binds a customer behavior to its food order. The constructor applies the behavior's waiting rate
 * to the order and wraps the order's delivery and timeout callbacks. Each outcome first updates
 * this customer and its behavior, and only then reports to the owner's callback. The order counts
 * down only after StartOrder, which also notifies the listeners registered here.
 */
using System;
using LorviRa.Foundation.Base;
using UnityEngine;

namespace LorviRa.Game.Gameplay
{
    public class Customer : Destroyable
    {
        private CustomerBehavior behavior;
        private FoodOrder order;
        
        private bool isServiced = false;

        private Action<Customer> onCustomerOrderStarted = ((Customer a) => { });

        
        public Customer(CustomerBehavior behavior, FoodOrder order, Action<Customer> onServicedCallback,
            Action<Customer> onTimedOutCallback)
        {
            this.behavior = behavior;
            this.order = order;

            order.SetTimePassageRate(behavior.WaitingTimePassageModifier());
            // Behavior hooks run before the owner's callback, so effects on other customers happen
            // while this customer is still in LevelCustomerController's active list.
            order.SetCallbacks(
                delegate(FoodOrder o)
                {
                    OnServiced();
                    onServicedCallback(this);
                },
                delegate(FoodOrder o)
                {
                    OnMissed();
                    onTimedOutCallback(this);
                });
        }

        private void OnServiced()
        {
            isServiced = true;
            behavior.OnServiced();
        }

        private void OnMissed()
        {
            isServiced = false;
            behavior.OnTimedOut();
        }

        public bool IsServiced()
        {
            return isServiced;
        }

        public void Destroy()
        {
            // Stops the order's ticking and marks it dead, so later delivery attempts are ignored.
            order.Destroy();
        }

        public void StartOrder()
        {
            order.Start();
            onCustomerOrderStarted(this);
        }

        public void AddOnCustomerOrderStartedListener(Action<Customer> callback)
        {
            onCustomerOrderStarted += callback;
        }

        public FoodOrder Order()
        {
            return order;
        }

        public CustomerBehavior Behavior()
        {
            return behavior;
        }
    }
}
