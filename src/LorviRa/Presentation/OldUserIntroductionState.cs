/*
 * Introduction screen whose gem reward depends on two PlayerPrefsEx keys. Awake fills the messages
 * and amount only when the show key exists. With the rewarded-gems key it shows the purchase
 * message and the stored amount, falling back to defaultGem. Without it, it shows the default
 * message and defaultGem. Continue deletes both keys, grants the gems and goes to the map, and
 * Back is overridden to do nothing.
 */
using UnityEngine;
using TelreTro;

namespace LorviRa.Presentation
{
    public class OldUserIntroductionState : GameState
    {
        public const string ShowOldUserIntroductionKey = "ShowOldUserIntroduction";

        public const string RewardedGemsKey = "RewardedGems";

        public LocalText defaultGemMessage;

        public LocalText purchaseGemMessage;

        public LocalText gemAmountText;

        public int defaultGem;

        private int calculatedGem;
        
        private void Awake()
        {
            if (PlayerPrefsEx.HasKey(ShowOldUserIntroductionKey))
            {
                bool isStoreOpened = PlayerPrefsEx.HasKey(RewardedGemsKey);
                defaultGemMessage.gameObject.SetActive(!isStoreOpened);
                purchaseGemMessage.gameObject.SetActive(isStoreOpened);
                calculatedGem = isStoreOpened ? PlayerPrefsEx.GetInt(RewardedGemsKey, defaultGem) : defaultGem;
                gemAmountText.SetText(calculatedGem.ToString());
            }
        }

        public void Continue()
        {
            PlayerPrefsEx.DeleteKey(RewardedGemsKey);
            PlayerPrefsEx.DeleteKey(ShowOldUserIntroductionKey);
            // If Awake found no show key, calculatedGem is still 0 here.
            KitchenManager.AddGem(calculatedGem, "MapReward");
            ServiceLocator.Find<GameStateTransitionManager>().GoToMap();
        }

        public override void Back()
        {
        }
    }
}
