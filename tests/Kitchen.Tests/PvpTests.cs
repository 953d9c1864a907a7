/*
 * Plays PvP from the map through login, the league hub, the pre-fight loadout, a timed match and
 * the result screen. It runs against the HTTP mock configurer and the mock real-time server. The
 * helpers are chained in order, StartOnTheMap, EnterTheHub, then StartTheMatch or
 * PlayUntilTheMatchEnds, and each asserts the state the next one expects, so a broken step fails
 * where it happens. Tests change mock answers through Mock before the step that sends the request.
 * Opponent events come in through console commands, and time moves only through waits.
 */
using System;
using System.Linq;
using LorviRa.Data.Configuration;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Foundation.Unity.Logging;
using LorviRa.Game.PvP;
using LorviRa.Presentation.PvP;
using Network;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Kitchen.Tests
{
    public class PvpTests
    {
        /// <summary>
        /// A game past the tutorial on the second region's map, with its levels unlocked (max level 8),
        /// 2000 gold and 14 gems.
        /// </summary>
        private static State_Map StartOnTheMap()
        {
            // Stage 8 is in the second region: unlock it, and the next start opens its map.
            string folder = GameRun.NewDataFolder();
            // The first run only creates saved data; the region command and quit change it, and
            // the second start in the same folder loads the change.
            GameRun.StartOnTheMap(folder);
            GameRun.Type("console Region SetLock 1 true", "quit");
            var game = GameRun.Start(folder);
            // Gold and gems are added so that loadout purchases and league costs can be paid.
            GameRun.Type("console levels unlock", "console more gold", "console more gem");
            Assert.True(KitchenManagerUtility.GetMaxUnlockedLevelIndex() >= 8, "PvP opens at stage 8: the regions need a level of index 8 or more");
            // The match length is measured on the device clock, so a match of the mock's 10 seconds
            // lasts 10 seconds of stepped time.
            ServiceLocator.UnRegister<SystemClock>();
            // Registered after the game has started, so the match and everything after it run on
            // the stepped clock.
            ServiceLocator.Register(new SteppedDeviceClock());
            return Assert.IsType<State_Map>(game.CurrentState);
        }

        private static HttpMock.RequestMockData Mock(string urlPostFix, bool shouldFail = false)
        {
            var mocks = (HTTPMockServerConfigurer) ServiceLocator.Find<ConfigurationManager>().FindConfigurer<HttpMock>();
            // Takes the first mock matching the url ending and the failure flag, and First throws
            // if none exists. The returned object is the one the mock server answers from, so
            // edits to it stay in effect for later requests to that url.
            return mocks.mocks.First(m => m.urlPostFix == urlPostFix && m.shouldFail == shouldFail);
        }

        private static string Toast()
        {
            // The cast fails if a logger of another type is registered.
            return ((UnityInGameMessageLogger) ServiceLocator.Find<InGameMessageLogger>()).messageLabel.text;
        }

        private static string Label(Component root, string name)
        {
            // Unity's GetComponentsInChildren skips inactive objects by default, so a hidden label
            // is not found and First throws.
            return root.GetComponentsInChildren<Text>().First(t => t.name == name).text;
        }

        /// <summary>
        /// PvP button, then avatar and name for the mock's new player: the league hub.
        /// </summary>
        private static State_HubDivision EnterTheHub()
        {
            GameRun.Type("tap PvpButton OnClickPvp", "wait 0.5");
            Assert.IsType<State_AvatarSelection>(Base.gameManager.CurrentState);
            GameRun.Type("tap Avatars NextItem", "tap State_AvatarSelection OnSelectButtonClick", "tap NameInput set_text Bo");
            var input = Assert.IsType<Popup_InputText>(Base.gameManager.CurrentPopup);
            // A two-letter name must leave submit disabled, and the third letter must enable it.
            Assert.False(input.submitButton.interactable);
            GameRun.Type("tap NameInput set_text Bob");
            Assert.True(input.submitButton.interactable);
            GameRun.Type("tap Popup_InputText OnClickSubmitButton", "wait 0.5");
            return Assert.IsType<State_HubDivision>(Base.gameManager.CurrentState);
        }

        /// <summary>
        /// Fight, a loadout of the first power-up (bought on demand with gems), matchmaking (the
        /// opponent's loadout and readiness come through the console, as the mock real-time
        /// server sends nothing) and countdown, up to the start of the timed match.
        /// </summary>
        private static State_InGamePvp StartTheMatch()
        {
            GameRun.Type("tap State_HubDivision OnPvpFightButtonClick", "wait 0.5");
            Assert.IsType<State_PreFight>(Base.gameManager.CurrentState);
            GameRun.Type("tap SpecialItemSlot(Clone) OnClick", "tap SelectableItem(Clone) OnClick", "tap Popup_OnDemandPurchase OnClickBuyButton",
                "tap Popup_PvpItemSelector OnSubmit", "tap State_PreFight OnClickStartFight", "wait 0.5",
                "console PVP SendData 0", "wait 10");
            Assert.IsType<State_InGamePvp>(Base.gameManager.CurrentState);
            GameRun.Type("console PVP SendData 1", "wait 6");
            // After the countdown wait no popup may remain over the match.
            Assert.Null(Base.gameManager.CurrentPopup);
            return (State_InGamePvp) Base.gameManager.CurrentState;
        }

        private static void PlayUntilTheMatchEnds()
        {
            StartTheMatch();
            // Ten seconds of stepped time match the mock match length, so the match is over when
            // this returns; the result screen needs further waits.
            GameRun.Type("wait 10");
        }

        [Fact]
        public void PvpLogsInTakesAvatarAndNameAndShowsTheLeagueHubLeaderboardAndLeagues()
        {
            StartOnTheMap();
            var hub = EnterTheHub();

            Assert.Equal("Chef", Label(hub.userProfile, "Name"));
            Assert.Equal("Bronze League", Label(hub.durabilityPresenter, "LeagueName"));
            Assert.Equal("10 matches left", Label(hub.leaguePresenter, "RemainingMatches"));
            GameRun.Type("tap State_HubDivision OnClickLeaderboard", "wait 0.5");
            var leaderboard = Assert.IsType<Popup_PvpLeaderboard>(Base.gameManager.CurrentPopup);
            // The player's pinned row is left out; the remaining rows come from the mock in rank
            // order and end with the player's name at rank 4.
            var rows = leaderboard.GetComponentsInChildren<PvpLeaderboardItem>().Where(i => i != leaderboard.myItem);
            Assert.Equal(new[] {"Robin", "Sam", "Alex", "Chef"}, rows.Select(r => r.userNameText.text));
            Assert.Equal("4", leaderboard.myItem.rankText.text);
            GameRun.Type("tap Popup_PvpLeaderboard CloseThis", "tap State_HubDivision OnClickDivisionGuide");
            var guide = Assert.IsType<Popup_PvpDivisionGuide>(Base.gameManager.CurrentPopup);
            Assert.Equal(new[] {"Bronze League", "Silver League", "Gold League"}, guide.GetComponentsInChildren<PvpDivisionGuidItem>().Select(i => i.divisionTitle.text));
            GameRun.Type("tap Popup_PvpDivisionGuide CloseThis", "tap State_HubDivision OnClickDivisionStaticInfo");
            Assert.IsType<Popup_PvpDivisionStatic>(Base.gameManager.CurrentPopup);
        }

        [Fact]
        public void ReopeningAFilledSlotAndGoingBackKeepsItsItemInTheLoadout()
        {
            StartOnTheMap();
            EnterTheHub();
            GameRun.Type("tap State_HubDivision OnPvpFightButtonClick", "wait 0.5", "tap SpecialItemSlot(Clone) OnClick", "tap SelectableItem(Clone) OnClick",
                "tap Popup_OnDemandPurchase OnClickBuyButton", "tap Popup_PvpItemSelector OnSubmit", "tap SpecialItemSlot(Clone) OnClick");
            // Escape backs out of the reopened selector without submitting, which must keep the
            // slot's earlier item.
            Host.PressKey(KeyCode.Escape);
            GameRun.Type("wait 0.1", "tap State_PreFight OnClickStartFight");

            // Exactly one power-up: reopening the slot must neither drop nor duplicate it.
            Assert.Single(ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData().selectedPowerUps);
        }

        [Fact]
        public void PvpMatchChargesItsCostAndShowsTheServersResultAndRewards()
        {
            StartOnTheMap();
            var hub = EnterTheHub();
            var gold = KitchenManager.player.totalCoins;
            var energy = KitchenManager.player.energy;

            PlayUntilTheMatchEnds();
            // Six seconds bring up the result state, and ten more are waited before its labels are
            // read.
            GameRun.Wait(6f);

            var result = Assert.IsType<State_PvpResult>(Base.gameManager.CurrentState);
            GameRun.Wait(10f);
            Assert.Equal("68", Label(result, "YourTotal"));
            Assert.Equal("45", Label(result, "TheirTotal"));
            Assert.Equal("100", result.resultCenterObject.rewardCoin.text);
            Assert.Equal("+3", result.resultCenterObject.rewardChef.text);
            // League cost 50 at the start, the mock's 100 coins at the end, 2 energy.
            Assert.Equal(gold + 50, KitchenManager.player.totalCoins);
            Assert.Equal(energy - 2, KitchenManager.player.energy);
            // Three bought for the loadout; the one brought and not used is spent at the end.
            var timeFreeze = new ConsumablePowerUP(ServiceLocator.Find<PowerUpsDatabase>().GetById(1));
            Assert.Equal(2, ServiceLocator.Find<ConsumableInventory>().GetStockNumber(timeFreeze));
            GameRun.Type("tap State_PvpResult OnClickContinue", "wait 0.5");
            hub = Assert.IsType<State_HubDivision>(Base.gameManager.CurrentState);
            // One of the league's ten matches is now played.
            Assert.Equal("9 matches left", Label(hub.leaguePresenter, "RemainingMatches"));
            Assert.Equal("15", Label(hub.userProfile, "ChefHats"));
        }

        [Fact]
        public void TheOpponentsDeliveryShowsItsRecipeAndScore()
        {
            StartOnTheMap();
            EnterTheHub();
            var match = StartTheMatch();

            GameRun.Type("console PVP SendData 4");

            var delivery = match.GetComponentInChildren<OpponentDeliveryPresenter>();
            // Same requires the very sprite object of that recipe in the database, not just an
            // equal image.
            Assert.Same(ServiceLocator.Find<RecipeDatabase>().Find(1903).image, delivery.recipeImage.sprite);
            // A delivery event alone leaves the opponent's score label at 0.
            Assert.Equal("0", Label(match, "OpponentScore"));
        }

        [Fact]
        public void AReadyThatArrivesAgainAfterTheStartDoesNotChargeTheMatchTwice()
        {
            StartOnTheMap();
            EnterTheHub();
            var gold = KitchenManager.player.totalCoins;
            var energy = KitchenManager.player.energy;
            StartTheMatch();

            // A repeat of the ready event after the match has started.
            GameRun.Type("console PVP SendData 1", "wait 6");

            Assert.Null(Base.gameManager.CurrentPopup);
            // Only one league cost of 50 and one energy cost of 2 are taken.
            Assert.Equal(gold - 50, KitchenManager.player.totalCoins);
            Assert.Equal(energy - 2, KitchenManager.player.energy);
        }

        /// <summary>The mock real-time server, except that sending the ready event fails.</summary>
        private class ReadyFails : RealtimeMock, RealtimeServer
        {
            /// <summary>
            /// The class lists RealtimeServer again, so calls through the interface reach this
            /// method and not the base one it hides with new.
            /// </summary>
            public new void SendData(RealTimeEvent data, Action<bool> callback, Action<string> errback)
            {
                if (data is RealTimeReadyEvent)
                    errback("offline");
                else
                    base.SendData(data, callback, errback);
            }
        }

        [Fact]
        public void AFailedReadySendLeavesTheWaitingPopupForTheMap()
        {
            StartOnTheMap();
            EnterTheHub();
            // The private field is swapped after login, so only the fight flow below uses the
            // failing server.
            typeof(ServerManager).GetField("realtimeServer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(ServiceLocator.Find<ServerManager>(), new ReadyFails());

            GameRun.Type("tap State_HubDivision OnPvpFightButtonClick", "wait 0.5", "tap State_PreFight OnClickStartFight", "wait 0.5",
                "console PVP SendData 0", "wait 15");

            // After the fifteen-second wait the failed ready send must have closed the waiting
            // popup and returned to the map.
            Assert.IsType<State_Map>(Base.gameManager.CurrentState);
            Assert.Null(Base.gameManager.CurrentPopup);
        }

        [Theory]
        // Results not ready yet: the game asks again after retryDelay and shows what comes then.
        [InlineData("{\"winnerId\":\"0\",\"retryDelay\":2,\"changes\":{}}", typeof(State_PvpResult), 100)]
        // No entry for this player: the result shows, and no coins are granted.
        [InlineData("{\"winnerId\":\"player-7\",\"retryDelay\":0,\"changes\":{\"player-7\":{\"coinReward\":100,\"wallet\":[1],\"walletChange\":[1],\"league\":[1,10,1,1]}}}", typeof(State_PvpResult), 0)]
        // An unreadable result leaves the match for the map.
        [InlineData("{\"winnerId\":\"player-1\"}", typeof(State_Map), 0)]
        public void PvpResultAnswersDecideWhatFollowsTheMatch(string firstAnswer, Type shown, int coinsGranted)
        {
            StartOnTheMap();
            EnterTheHub();
            var results = Mock("/match/result");
            // The mock's original answer is kept and moved to second place.
            var finalAnswer = results.possibleResponses[0];
            results.possibleResponses = new[] {new HttpMock.RequestMockData.Response {responseMessage = firstAnswer}, finalAnswer};
            var gold = KitchenManager.player.totalCoins;

            PlayUntilTheMatchEnds();
            // Set only after the match ends, so the result request made when the match finishes
            // gets firstAnswer, and a retry made after that gets the original answer.
            results.currentResponseIndex = 1;
            GameRun.Wait(10f);

            Assert.IsType(shown, Base.gameManager.CurrentState);
            // Retry case: gold - 50 + 100 from the original answer. The other two cases keep only
            // the league cost of 50.
            Assert.Equal(gold - 50 + coinsGranted, KitchenManager.player.totalCoins);
        }

        [Theory]
        // League 1: promotion at 7 wins (10 gems), relegation below 3 (1 gem), else staying (3 gems).
        [InlineData(8, "You were promoted to the next league!", 10)]
        [InlineData(5, "You stay in your league", 3)]
        [InlineData(2, "You were moved down a league", 1)]
        public void SeasonEndShowsTheLeagueOutcomeAndTheClaimGrantsItsGems(int won, string message, int gems)
        {
            StartOnTheMap();
            var login = Mock("/account/login");
            // The last number of the league array is replaced by the wins, and index 1 makes login
            // return this edited answer.
            login.possibleResponses[1].responseMessage = login.possibleResponses[1].responseMessage.Replace("[1,10,10,8]", "[1,10,10," + won + "]");
            login.currentResponseIndex = 1;
            var before = KitchenManager.player.totalGems;

            GameRun.Type("tap PvpButton OnClickPvp", "wait 0.5");
            var finish = Assert.IsType<Popup_PvpDivisionFinish>(Base.gameManager.CurrentPopup);
            Assert.Equal(message, finish.messageText.text);
            GameRun.Type("tap Popup_PvpDivisionFinish OnClickClaim", "wait 0.5");

            Assert.Null(Base.gameManager.CurrentPopup);
            Assert.Equal(before + gems, KitchenManager.player.totalGems);
            var hub = Assert.IsType<State_HubDivision>(Base.gameManager.CurrentState);
            // All three cases expect the same league name on the hub, so this checks the hub
            // reached after claiming, not the outcome shown in the popup.
            Assert.Equal("Silver League", Label(hub.durabilityPresenter, "LeagueName"));
        }

        [Theory]
        [InlineData(0, typeof(Popup_ForceUpdate), null)]
        [InlineData(1, typeof(Popup_Notification), "The server is under maintenance. Please try again later.")]
        [InlineData(2, null, "Could not reach the server")]
        public void ServerErrorAnswerToThePvpLoginIsShownAndThePlayerStaysOnTheMap(int answer, Type popup, string message)
        {
            var map = StartOnTheMap();
            var error = Mock("/account/login", true);
            // The failing mock is enabled, and answer picks which of its error responses comes
            // back.
            error.isDisabled = false;
            error.currentResponseIndex = answer;

            GameRun.Type("tap PvpButton OnClickPvp", "wait 0.5");

            // Same requires the very map state from before, so no other state was entered in
            // between.
            Assert.Same(map, Base.gameManager.CurrentState);
            if (popup == null)
            {
                Assert.Null(Base.gameManager.CurrentPopup);
                // With no popup, the error must appear as a toast message instead.
                Assert.Equal(message, Toast());
            }
            else
            {
                Assert.IsType(popup, Base.gameManager.CurrentPopup);
                if (message != null)
                    Assert.Equal(message, Label(Base.gameManager.CurrentPopup, "Message"));
            }
        }
    }
}
