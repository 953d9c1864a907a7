/*
 * Checks the energy refill through a rewarded video. The helper switches the ad provider, spends 5
 * energy, opens the warning popup, taps its ad button and waits half a second. Static flags on
 * Tapsell and TaplighInterface decide whether an ad is offered and whether it is watched to the
 * end. Both tests set these flags before the flow and put them back to true in finally, so later
 * tests in the same process start with ads available and completed.
 */
using System.Linq;
using TapsellSDK;
using TelreTro;
using UnityEngine;
using Xunit;

namespace Kitchen.Tests
{
    public class AdTests
    {
        /// <summary>
        /// Opens the out-of-energy popup with energy below the cap and taps its ad button.
        /// </summary>
        private static Popup_Warning WatchEnergyAd(Game game, VideoAdConfig.Provider provider)
        {
            game.videoAdConfig.provider = provider;
            KitchenManager.ConsumeEnergy(5);
            var popup = game.OpenPopup<Popup_Warning>().Setup();
            popup.OnAdButtonClick();
            // Half a second of game time lets the ad flow run to its end before the caller checks
            // energy, counters and popups.
            GameRun.Wait(0.5f);
            return popup;
        }

        [Theory]
        [InlineData(VideoAdConfig.Provider.Tapsell, true)]
        [InlineData(VideoAdConfig.Provider.Tapsell, false)]
        [InlineData(VideoAdConfig.Provider.Tapligh, true)]
        [InlineData(VideoAdConfig.Provider.Tapligh, false)]
        public void OnlyACompletedAdRefillsEnergy(VideoAdConfig.Provider provider, bool completed)
        {
            var game = GameRun.Start();
            Tapsell.StandInAdCompleted = completed;
            TaplighInterface.StandInAdCompleted = completed;
            try
            {
                int watched = game.analyticData.adWatched;
                // This is the energy expected once the helper has spent 5. A completed ad adds
                // rewardInEnergy on top of it, and a skipped ad leaves it unchanged.
                int energy = game.player.energy - 5;

                var popup = WatchEnergyAd(game, provider);

                if (completed)
                {
                    Assert.Equal(energy + game.videoAdConfig.rewardInEnergy, game.player.energy);
                    Assert.Equal(watched + 1, game.analyticData.adWatched);
                    // A completed ad uses up the energy ad offer and closes the popup. An
                    // unfinished one leaves the offer available and the popup open.
                    Assert.False(game.IsEnergyAdAvailable);
                    Assert.True(popup == null);
                }
                else
                {
                    Assert.Equal(energy, game.player.energy);
                    Assert.Equal(watched, game.analyticData.adWatched);
                    Assert.True(game.IsEnergyAdAvailable);
                    Assert.True(popup != null);
                }
                // Whichever way the ad ends, no loading popup may be left behind.
                Assert.Null(Object.FindObjectOfType<Popup_Loading>());
            }
            finally
            {
                Tapsell.StandInAdCompleted = true;
                TaplighInterface.StandInAdCompleted = true;
            }
        }

        [Fact]
        public void WithNoAdOnEitherNetworkTheGameSaysTheVideoIsNotReadyAndGrantsNothing()
        {
            var game = GameRun.Start();
            Tapsell.StandInAdAvailable = false;
            TaplighInterface.StandInAdAvailable = false;
            try
            {
                int energy = game.player.energy - 5;

                WatchEnergyAd(game, VideoAdConfig.Provider.Tapsell);

                Assert.Equal(energy, game.player.energy);
                var notification = Object.FindObjectsOfType<Popup_Notification>().Single();
                // Single requires exactly one notification, and it must carry the video-not-ready
                // text.
                Assert.Equal(KitchenManagerUtility.GetVideoNotReadyMessage(), notification.messageLabel.target.text);
            }
            finally
            {
                Tapsell.StandInAdAvailable = true;
                TaplighInterface.StandInAdAvailable = true;
            }
        }
    }
}
