/*
 * Reward popup showing base, tip and premium coin amounts. Setup fills the labels, hides the
 * premium label when that amount is zero or less, and fires onMoveIn. MoveOut fires onMoveOut
 * after 1.5 seconds on the customer time channel, and Finish destroys the popup's game object.
 */
using LorviRa.Foundation.Base;
using LorviRa.Game;
using UnityEngine;
using UnityEngine.Events;

namespace LorviRa.Presentation.InGame
{
    public class InGameRewardDelivery : MonoBehaviour
    {
        public TelreTro.LocalText baseCoinLabel;

        public TelreTro.LocalText tipCoinLabel;

        public TelreTro.LocalText premiumCoinLabel;

        [Header("Events")]
        public UnityEvent onMoveIn;

        public UnityEvent onMoveOut;

        public InGameRewardDelivery Setup(int baseCoin, int tipCoin, int premiumCoin)
        {
            baseCoinLabel.SetFormatetText(baseCoin);
            tipCoinLabel.SetFormatetText(tipCoin);
            premiumCoinLabel.SetFormatetText(premiumCoin);
            premiumCoinLabel.gameObject.SetActive(premiumCoin > 0);
            this.onMoveIn.Invoke();
            return this;
        }

        public void MoveOut()
        {
            ServiceLocator.Find<GameClock>().Schedule(1.5f, onMoveOut.Invoke, State_InGame.customerTimeChannel);
        }

        public void Finish()
        {
            Object.Destroy(base.gameObject);
        }
    }
}
