/*
 * Reacts to CustomerScoreAppliedEvent by spawning a reward popup and a coin animation at the
 * scored customer's presenter. Setup must run first: it stores the traffic controller used to find
 * the presenter and registers for events, and OnDestroy unregisters. Both objects are instantiated
 * as children of this transform, and the coin travels from the customer to coinDest.
 */
using LorviRa.Foundation.Base;
using LorviRa.Game;
using LorviRa.Game.Gameplay;
using LorviRa.Presentation.CustomerPresentation;
using UnityEngine;

namespace LorviRa.Presentation.InGame
{
	public class InGameRewardDeliveryManager : MonoBehaviour, EventListener
	{
		public InGameRewardDelivery rewardDeliveryPrefab;

		public CoinScript coinPrefab;

		public Transform coinDest;

		private CustomerTrafficController trafficController;

		public InGameRewardDeliveryManager Setup(CustomerTrafficController trafficController)
		{
			this.trafficController = trafficController;
			ServiceLocator.Find<EventManager>().Register(this);
			return this;
		}

		public void OnEvent(GameEvent evt, object sender)
		{
			if (evt is CustomerScoreAppliedEvent)
			{
				DeliverReward(evt.As<CustomerScoreAppliedEvent>());
				PlayCoinAnimation(evt.As<CustomerScoreAppliedEvent>());
			}
		}

		private void DeliverReward(CustomerScoreAppliedEvent evt)
		{
			InGameRewardDelivery inGameRewardDelivery = Object.Instantiate(rewardDeliveryPrefab, base.transform, false).Setup(evt.orderBaseScore, evt.orderTipScore, evt.orderPremiumIngredientScore);
			// The popup is parented without keeping world position, then moved in world space onto
			// the customer.
			inGameRewardDelivery.transform.position = trafficController.GetCustomerPresenter(evt.customer).transform.position;
		}

		private void PlayCoinAnimation(CustomerScoreAppliedEvent evt)
		{
			Vector3 position = trafficController.GetCustomerPresenter(evt.customer).transform.position;
			Object.Instantiate(coinPrefab, base.transform, false).Setup(position, coinDest.position);
		}

		private void OnDestroy()
		{
			ServiceLocator.Find<EventManager>().UnRegister(this);
		}
	}
}
