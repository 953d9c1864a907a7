/*
 * Turns a served customer into coins. It sums three parts: the order's base price, a tip that
 * shrinks as the waiting time runs out, and a bonus for premium ingredients in the recipe. The
 * total is added to the level state and announced in a CustomerScoreAppliedEvent that carries each
 * part. The constructor hands itself to the configuration manager.
 */
using System.Collections.Generic;
using LorviRa.Foundation.Base.Configuration;
using UnityEngine;

namespace LorviRa.Game.Gameplay
{
    /// <summary>
    /// Carries the three parts of a served order's score separately, so listeners can tell them
    /// apart.
    /// </summary>
    public class CustomerScoreAppliedEvent : GameEvent
    {
        public readonly Customer customer;
        public readonly int orderBaseScore;
        public readonly int orderTipScore;
        public readonly int orderPremiumIngredientScore;

        public CustomerScoreAppliedEvent(Customer customer, int orderBaseScore, int orderTipScore, int orderPremiumIngredientScore)
        {
            this.customer = customer;
            this.orderBaseScore = orderBaseScore;
            this.orderTipScore = orderTipScore;
            this.orderPremiumIngredientScore = orderPremiumIngredientScore;
        }
    }

    public class LevelScoreController
    {
        private LevelStateController leveStateController;

        private List<FoodConfig> premiumIngredients = new List<FoodConfig>();
        private float tipModifier;
        private float premiumIngredientModifier;

        public LevelScoreController(LevelStateController leveStateController)
        {
            this.leveStateController = leveStateController;
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        public void AddPremiumIngredient(FoodConfig premiumIngredient)
        {
            premiumIngredients.Add(premiumIngredient);
        }

        public void SetTipModifier(float tipModifier)
        {
            this.tipModifier = tipModifier;
        }

        public void SetPremiumIngredientModidifer(float premiumIngredientModifier)
        {
            this.premiumIngredientModifier = premiumIngredientModifier;
        }

        public void CalculateScoreForServicedCustomer(Customer customer)
        {
            FoodOrder foodOrder = customer.Order();

            int orderBaseScore = foodOrder.BasePrice();
            int orderTipScore = OrderTipScore(customer);
            int orderPremiumIngredientScore = PremiumIngredientScore(foodOrder);

            int orderProfit = orderBaseScore + orderTipScore + orderPremiumIngredientScore;

            leveStateController.AddScore(orderProfit);

            ServiceLocator.Find<EventManager>().Propagate(new CustomerScoreAppliedEvent(
                customer, orderBaseScore,orderTipScore,orderPremiumIngredientScore),this );
        }

        private int OrderTipScore(Customer customer)
        {
            FoodOrder foodOrder = customer.Order();
            float passedTime = foodOrder.RemaingTime();
            float lifeTime = foodOrder.LifeTime();
            // y is the share of the lifetime still left: 1 for an instant delivery and 0 at
            // timeout.
            float y = passedTime / lifeTime;

            // Takes half the food's base price, scaled by y to the power 1.5 and by the behavior's
            // tip modifier, rounded up. Price 20 with 15 of 30 s left gives 20 × 0.5 × 0.354 ≈
            // 3.54, so 4 coins, or 8 (from 7.07) for a rich customer. The special recipe's bonus
            // gold is not part of the tip.
            return Mathf.CeilToInt(
                foodOrder.recipe.food.basePrice * 0.5f * Mathf.Pow(y, 1.5f)
                * customer.Behavior().TipModifier());
        }

        private int PremiumIngredientScore(FoodOrder order)
        {
            float premiumIngredentPrice = 0;

            foreach (OperationConfig operation in order.recipe.operations)
            {
                foreach (FoodConfig inputFood in operation.inputs)
                {
                    // Counts each matching input of each operation, so an ingredient used twice
                    // pays twice. Two uses at price 10 with modifier 0.25 give 5.
                    if (premiumIngredients.Contains(inputFood))
                    {
                        premiumIngredentPrice += inputFood.basePrice * premiumIngredientModifier;
                    }
                }
            }

            // Rounds up once, after all inputs are summed.
            return Mathf.CeilToInt(premiumIngredentPrice);
        }
    }
}
