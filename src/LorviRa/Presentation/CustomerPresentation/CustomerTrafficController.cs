/*
 * Assigns incoming customers to free slots, spawns their presenters and sends exit requests back
 * to them. AddNewCustomer claims the first free slot in list order. It picks a prefab for the
 * customer's recipe and random opposite entry and exit edges. It wires the presenter's callbacks
 * so the slot frees as soon as leaving begins and the list entry is dropped once the presenter is
 * gone. The list of live presenters drives lookups, HasActiveCustomers and cleanup on destroy.
 */
using System;
using System.Collections.Generic;
using LorviRa.Foundation.Unity;
using LorviRa.Game.Gameplay;
using LorviRa.Utiltiy.Base;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LorviRa.Presentation.CustomerPresentation
{
    public class CustomerTrafficController : MonoBehaviour
    {
        /// <summary>
        /// Applied on top of the prefab's own scale, so a prefab at scale 1 spawns at 1.1.
        /// </summary>
        private const float CUSTOMERS_SCALE_RATIO = 1.1f;

        [HideInInspector]
        public float customerMovementDuration;

        /// <summary>
        /// Searched in order, so earlier slots fill first.
        /// </summary>
        public List<CustomerSlot> customerSlots;

        public Transform leftEndPoint;
        public Transform rightEndPoint;

        private List<CustomerPresenter> currentCustomerPresenters = new List<CustomerPresenter>();

        /// <summary>
        /// One shuffle list per recipe, built on first use and kept for the controller's lifetime.
        /// </summary>
        public Dictionary<RecipeConfig, ShuffleList<CustomerPresenter>> customerPresentersShuffles = new Dictionary<RecipeConfig, ShuffleList<CustomerPresenter>>();

        public void Start()
        {
            currentCustomerPresenters.ForEach(c => c.gameObject.SetActive(true));
        }

        public void Stop()
        {
            ServiceLocator.Find<UnityClock>().UnSchedule(this);
        }
        

        private void OnDestroy()
        {
            ServiceLocator.Find<UnityClock>().UnSchedule(this);
            currentCustomerPresenters.ForEach(p => Destroy(p.gameObject));
        }

        public void AddNewCustomer(Customer customer)
        {
            var slot = FindAnEmptyCustomerSlot();
            if (slot == null)
            {
                // Thrown when every slot is taken.
                throw new Exception("Not enough customer slots");
            }
            // Claimed here and released by the exiting-started callback, not on destroy, so a new
            // customer can take the slot while the previous one is still walking out.
            slot.SetEmpty(false);
            // Key is the spawn position and Value is the exit position.
            var endPoints = ChooseEndPoints();

            var presenter = Instantiate(FindCustomerPrefabFor(customer), transform, false)
                .Setup(customer, endPoints.Key, endPoints.Value, customerMovementDuration);
            presenter.transform.localScale *= CUSTOMERS_SCALE_RATIO;
            presenter.SetOnExitingStartedCallback(() => slot.SetEmpty(true));
            // Runs just before the presenter destroys itself, which keeps HasActiveCustomers true
            // until the last customer is fully off screen.
            presenter.SetOnExitedCallback(c => currentCustomerPresenters.Remove(c));

            currentCustomerPresenters.Add(presenter);
            presenter.StartEntering(slot.transform.position);
        }

        private CustomerPresenter FindCustomerPrefabFor(Customer customer)
        {
            var recipe = customer.Order().recipe;
            ShuffleList<CustomerPresenter> shuffleList = null;
            customerPresentersShuffles.TryGetValue(recipe, out shuffleList);

            if (shuffleList == null)
            {
                // For a mapped recipe CustomersFor returns a fresh copy, so this shuffle list gets
                // its own list.
                shuffleList = new ShuffleList<CustomerPresenter>( ServiceLocator.Find<CustomerRecipeRelationDatabase>().CustomersFor(customer.Order().recipe));
                customerPresentersShuffles[recipe] = shuffleList;
            }

            return shuffleList.Next();
        }

        public void MoveOutCustomer(Customer customer)
        {
            // Find returns null for an unknown customer, and the next line then throws a
            // NullReferenceException.
            var presenter = currentCustomerPresenters.Find(p => p.Customer() == customer);
            presenter.OnCustomerMissedOrServiced();
        }

        private KeyValuePair<Vector3, Vector3> ChooseEndPoints()
        {
            // Random.value lies in the 0 to 1 range inclusive, so each direction is picked about
            // half the time.
            if (Random.value <= 0.5)
            {
                return new KeyValuePair<Vector3, Vector3>(leftEndPoint.position, rightEndPoint.position);
            }
            else
            {
                return new KeyValuePair<Vector3, Vector3>(rightEndPoint.position, leftEndPoint.position);
            }
        }

        private CustomerSlot FindAnEmptyCustomerSlot()
        {
            foreach (var customerSlot in customerSlots)
            {
                if (customerSlot.IsEmpty())
                {
                    return customerSlot;
                }
            }
            return null;
        }

        public CustomerPresenter GetCustomerPresenter(Customer customer)
        {
            return currentCustomerPresenters.Find(x => x.Customer() == customer);
        }

        public bool HasActiveCustomers()
        {
            return currentCustomerPresenters.Count > 0;
        }
    }
}
