/*
 * Exercises the daily reward cycle through the shop's reward strip and the daily reward popup. It
 * covers claiming once per day, the countdown shown on the claim button, the weekly collections
 * with their special last-day and fourth-day rewards, and the time at which the next reward falls
 * due around a day-boundary hour. Between runs, the saved reward state is edited directly in
 * PlayerPrefs to move the last claim back. For the countdown tests, the system clock service is
 * replaced with a clock driven by the frame loop.
 */
using System;
using System.Linq;
using LorviRa.Data.PersistentData;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Presentation.DailyRewardPresentation;
using LorviRa.Presentation.Shop.Resource;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class DailyRewardTests
    {
        /// <summary>The saved daily reward state, as DailyRewardManagementPersistentLoader writes it.</summary>
#pragma warning disable CS0649 // filled by JsonUtility
        [Serializable]
        private class SavedRewardState
        {
            /// <summary>
            /// Holds DateTime.ToBinary output, which is why MoveSavedClaimDate converts it with
            /// FromBinary and ToBinary instead of adding to the number.
            /// </summary>
            public long lastRewardDate;
            public int currentRewardCollectionIndex;
            public int currentRewardIndex;
        }
#pragma warning restore CS0649

        private static ShopDailyRewardPresenter OpenShopStrip(Game game)
        {
            // The strip is not opened on its own; it is found among the children of the resources
            // popup once Setup has run.
            return game.OpenPopup<Popup_Resources>().Setup(res => { }, "Map").GetComponentInChildren<ShopDailyRewardPresenter>();
        }

        private static void MoveSavedClaimDate(TimeSpan by)
        {
            var saved = JsonUtility.FromJson<SavedRewardState>(PlayerPrefs.GetString(DailyRewardManagementPersistentLoader.key));
            // A negative span moves the last claim into the past; one day back makes the next
            // reward due when the game starts again.
            saved.lastRewardDate = DateTime.FromBinary(saved.lastRewardDate).Add(by).ToBinary();
            PlayerPrefs.SetString(DailyRewardManagementPersistentLoader.key, JsonUtility.ToJson(saved));
        }

        [Fact]
        public void TheDailyRewardIsClaimedOnceADayAndTheNextOneOnceTheDateMovesOn()
        {
            var folder = GameRun.NewDataFolder();
            var game = GameRun.Start(folder);
            int gold = game.player.totalCoins;
            var strip = OpenShopStrip(game);
            Assert.Equal("Claim", strip.claimButtonLabel.target.text);

            strip.OnClickClaimButton();
            Assert.Equal(gold + 100, game.player.totalCoins);
            // Once a reward has been claimed, the button switches from "Claim" to an hh:mm:ss
            // countdown.
            Assert.Matches(@"^\d\d:\d\d:\d\d$", strip.claimButtonLabel.target.text);

            // A second claim on the same day pays nothing.
            strip.OnClickClaimButton();
            Assert.Equal(gold + 100, game.player.totalCoins);
            Host.ApplicationQuit();

            MoveSavedClaimDate(TimeSpan.FromDays(-1));
            game = GameRun.Start(folder);
            OpenShopStrip(game).OnClickClaimButton();
            // The total rises from +100 to +300, so the second day's reward is 200 gold, and after
            // two claims the reward index is 2.
            Assert.Equal(gold + 300, game.player.totalCoins);
            Assert.Equal(2, ServiceLocator.Find<DailyRewardManager>().CurrentRewardIndex());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheClaimButtonCountsDownToClaimWhenTheNextRewardComesMidSecond(bool shop)
        {
            var game = GameRun.Start();
            var rewards = ServiceLocator.Find<DailyRewardManager>();
            // Fixing the last claim makes NextRewardDate a known instant for the clock to be
            // placed against.
            rewards.SetLastRewardDate(new DateTime(2026, 3, 10, 12, 0, 0));
            // The next reward comes 2.5 seconds from now.
            ServiceLocator.UnRegister<SystemClock>();
            // The clock returns start plus unscaledTime, so with this start it now reads 2.5 s
            // before the next reward. The label drops the half second and shows 00:00:02.
            // SteppedDeviceClock throws if it is read more than 100 times in one frame, so the
            // label must not wait for the due time in a tight loop.
            ServiceLocator.Register(new SteppedDeviceClock { start = rewards.NextRewardDate().AddSeconds(-2.5 - Time.unscaledTime) });
            var label = shop ? OpenShopStrip(game).claimButtonLabel : game.OpenPopup<Popup_DailyReward>().Setup().claimButtonLabel;
            Assert.Equal("00:00:02", label.target.text);

            // Four seconds cover the remaining 2.5 s, so the due moment falls between whole-second
            // ticks of the countdown.
            GameRun.Wait(4f);

            Assert.Equal("Claim", label.target.text);
        }

        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 30)]
        public void TheLastDayOfTheLastWeekGivesTheSpecialConvertorOrGemsOnceItIsOwnedThenThatWeekRepeats(bool owned, int gems)
        {
            var game = GameRun.Start();
            // Single requires exactly one special item config; its owned state decides which
            // reward the last day gives.
            var goldenPan = game.inventoryModel.specialItemConfigs.Single();
            if (owned)
                game.inventoryModel.AddItem(goldenPan);
            var rewards = ServiceLocator.Find<DailyRewardManager>();
            // Collection 1 at index 4 is the fifth and last day of the last week; the collection
            // holds five rewards, as the configuration test shows.
            rewards.SetCurrentRewardIndexs(1, 4);

            OpenShopStrip(game).OnClickClaimButton();

            Assert.True(goldenPan.IsOwned());
            Assert.Equal(gems, game.player.totalGems);
            // After the last day of the last week, the collection stays at 1 and the index returns
            // to 0, so that week repeats rather than moving past the end.
            Assert.Equal(1, rewards.CurrentRewardCollectionIndex());
            Assert.Equal(0, rewards.CurrentRewardIndex());
            Assert.False(rewards.IsRewardAvailable());
        }

        [Theory]
        // The fourth day of the first week gives one sea salt; of the last week, 300 gold with it.
        [InlineData(0, 0)]
        [InlineData(1, 300)]
        public void TheFourthDayGivesASeaSaltAndInTheLastWeekGoldWithIt(int collection, int gold)
        {
            var game = GameRun.Start();
            var salt = Resources.Load<MegaIngredientConfig>("GameObjects/MegaIngredients/SeaSalt");
            int coins = game.player.totalCoins;

            // Index 3 is the fourth day (indexes start at 0); the console sets the position and
            // then claims it.
            GameRun.Type("console DailyReward SetReward " + collection + " 3", "console DailyReward Claim");

            Assert.Equal(1, salt.OwnedAmount());
            Assert.Equal(coins + gold, game.player.totalCoins);
        }

        [Theory]
        [InlineData(5, 3, 0)]
        [InlineData(5, 5, 1)]
        public void TheNextRewardComesAtTheFirstDayBoundaryAfterTheClaim(int boundaryHour, int claimHour, int daysLater)
        {
            GameRun.Start();
            var rewards = ServiceLocator.Find<DailyRewardManager>();
            // Worked cases with boundary 5: a claim at 3:30 is before that day's 5:00, so the next
            // reward is at 5:00 the same day. A claim at 5:30 is after it, so the next reward is
            // at 5:00 the following day.
            rewards.SetDayAvailabilityHourOffset(boundaryHour);
            var claimed = new DateTime(2026, 3, 10, claimHour, 30, 0);

            rewards.SetLastRewardDate(claimed);

            Assert.Equal(claimed.Date.AddDays(daysLater).AddHours(boundaryHour), rewards.NextRewardDate());
        }
    }
}
