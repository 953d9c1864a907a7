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
        /// The device clock, moved by the frame loop: the match length is measured on the device
        /// clock, so a match of the mock's 10 seconds lasts 10 seconds of stepped time.
        /// </summary>
        private class SteppedDeviceClock : SystemClock
        {
            private readonly DateTime start = DateTime.Now;

            public DateTime CurrentDate()
            {
                return start.AddSeconds(Time.unscaledTime);
            }
        }

        /// <summary>
        /// A saved game past the tutorial with every level of the region unlocked (max level 8 or
        /// more), 2000 gold and 14 gems, started again on the map.
        /// </summary>
        private static State_Map StartOnTheMap()
        {
            var folder = GameRun.NewDataFolder();
            GameRun.Start(folder);
            TelreTro.Console.Commands.Run("tutorial", "skip");
            TelreTro.Console.Commands.Run("levels", "unlock");
            TelreTro.Console.Commands.Run("more", "gold");
            TelreTro.Console.Commands.Run("more", "gem");
            Host.ApplicationQuit();
            var game = GameRun.Start(folder);
            ServiceLocator.UnRegister<SystemClock>();
            ServiceLocator.Register(new SteppedDeviceClock());
            GameRun.Wait(0.5f);
            return Assert.IsType<State_Map>(game.CurrentState);
        }

        private static HttpMock.RequestMockData Mock(string urlPostFix, bool shouldFail = false)
        {
            var mocks = (HTTPMockServerConfigurer) ServiceLocator.Find<ConfigurationManager>().FindConfigurer<HttpMock>();
            return mocks.mocks.First(m => m.urlPostFix == urlPostFix && m.shouldFail == shouldFail);
        }

        private static void ClickPvp(State_Map map)
        {
            var script = map.GetComponentInChildren<PvpMapScript>();
            if (script == null) { script = new GameObject("TEMP").AddComponent<PvpMapScript>(); GameRun.Wait(0.1f); new NetworkHttpObject().SendLoginRequest(() => { }); }
            else script.OnClickPvp();
        }

        private static string Toast()
        {
            return ((UnityInGameMessageLogger) ServiceLocator.Find<InGameMessageLogger>()).messageLabel.text;
        }

        private static string Label(Component root, string name)
        {
            return root.GetComponentsInChildren<Text>().First(t => t.name == name).text;
        }

        /// <summary>
        /// PvP button, then avatar and name for the mock's new player: the league hub.
        /// </summary>
        private static State_HubDivision EnterTheHub(State_Map map)
        {
            ClickPvp(map);
            GameRun.Wait(0.5f);
            var selection = Assert.IsType<State_AvatarSelection>(Base.gameManager.CurrentState);
            selection.GetComponentInChildren<HorizontalScrollSnap>().NextItem();
            selection.OnSelectButtonClick();
            var input = Assert.IsType<Popup_InputText>(Base.gameManager.CurrentPopup);
            input.GetComponentInChildren<InputField>().text = "Bo";
            Assert.False(input.submitButton.interactable);
            input.GetComponentInChildren<InputField>().text = "Bob";
            Assert.True(input.submitButton.interactable);
            input.OnClickSubmitButton();
            GameRun.Wait(0.5f);
            return Assert.IsType<State_HubDivision>(Base.gameManager.CurrentState);
        }

        /// <summary>
        /// Fight, matchmaking (the opponent's loadout and readiness come through the console, as
        /// the mock real-time server sends nothing), countdown and the timed match, up to the
        /// result state.
        /// </summary>
        private static void PlayUntilTheMatchEnds(State_HubDivision hub)
        {
            hub.OnPvpFightButtonClick();
            GameRun.Wait(0.5f);
            var preFight = Assert.IsType<State_PreFight>(Base.gameManager.CurrentState);
            // Loadout: the first power-up on offer, bought on demand with gems.
            preFight.userItemsContainer.GetComponentInChildren<PvpSpecialItemIcon>().OnClick();
            var selector = Assert.IsType<Popup_PvpItemSelector>(Base.gameManager.CurrentPopup);
            selector.itemContainer.GetComponentInChildren<PvpSelectableItemIcon>().OnClick();
            Assert.IsType<Popup_OnDemandPurchase>(Base.gameManager.CurrentPopup).OnClickBuyButton();
            GameRun.Wait(0.5f);
            selector.OnSubmit();
            preFight.OnClickStartFight();
            GameRun.Wait(0.5f);
            TelreTro.Console.Commands.Run("PVP", "SendData", "0");
            GameRun.Wait(10f);
            Assert.IsType<State_InGamePvp>(Base.gameManager.CurrentState);
            TelreTro.Console.Commands.Run("PVP", "SendData", "1");
            GameRun.Wait(6f);
            Assert.Null(Base.gameManager.CurrentPopup);
            GameRun.Wait(10f);
        }

        [Fact]
        public void PvpLogsInTakesAvatarAndNameAndShowsTheLeagueHubAndLeaderboard()
        {
            var hub = EnterTheHub(StartOnTheMap());

            Assert.Equal("Chef", Label(hub.userProfile, "userNameLabel"));
            Assert.Equal("Bronze League", Label(hub.durabilityPresenter, "durabilityStatusLabel"));
            Assert.Equal("10", Label(hub.leaguePresenter, "remainingMatch"));
            hub.OnClickLeaderboard();
            GameRun.Wait(0.5f);
            var leaderboard = Assert.IsType<Popup_PvpLeaderboard>(Base.gameManager.CurrentPopup);
            var rows = leaderboard.GetComponentsInChildren<PvpLeaderboardItem>().Where(i => i != leaderboard.myItem);
            Assert.Equal(new[] {"Robin", "Sam", "Alex", "Chef"}, rows.Select(r => r.userNameText.text));
            Assert.Equal("4", leaderboard.myItem.rankText.text);
        }

        [Fact]
        public void PvpMatchChargesItsCostAndShowsTheServersResultAndRewards()
        {
            var hub = EnterTheHub(StartOnTheMap());
            var gold = KitchenManager.player.totalCoins;
            var energy = KitchenManager.player.energy;

            PlayUntilTheMatchEnds(hub);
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
            result.OnClickContinue();
            GameRun.Wait(0.5f);
            hub = Assert.IsType<State_HubDivision>(Base.gameManager.CurrentState);
            Assert.Equal("9", Label(hub.leaguePresenter, "remainingMatch"));
            Assert.Equal("15", Label(hub.userProfile, "chefHatLabel"));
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
            var hub = EnterTheHub(StartOnTheMap());
            var results = Mock("/match/result");
            var finalAnswer = results.possibleResponses[0];
            results.possibleResponses = new[] {new HttpMock.RequestMockData.Response {responseMessage = firstAnswer}, finalAnswer};
            var gold = KitchenManager.player.totalCoins;

            PlayUntilTheMatchEnds(hub);
            results.currentResponseIndex = 1;
            GameRun.Wait(10f);

            Assert.IsType(shown, Base.gameManager.CurrentState);
            Assert.Equal(gold - 50 + coinsGranted, KitchenManager.player.totalCoins);
        }

        [Theory]
        [InlineData(0, typeof(Popup_ForceUpdate), "")]
        [InlineData(1, typeof(Popup_Notification), "The server is under maintenance. Please try again later.")]
        [InlineData(2, null, "Could not reach the server")]
        public void ServerErrorAnswerToThePvpLoginIsShownAndThePlayerStaysOnTheMap(int answer, Type popup, string message)
        {
            var map = StartOnTheMap();
            var error = Mock("/account/login", true);
            error.isDisabled = false;
            error.currentResponseIndex = answer;

            ClickPvp(map);
            GameRun.Wait(0.5f);

            Assert.Same(map, Base.gameManager.CurrentState);
            if (popup == null)
            {
                Assert.Null(Base.gameManager.CurrentPopup);
                Assert.Equal(message, Toast());
            }
            else
            {
                Assert.IsType(popup, Base.gameManager.CurrentPopup);
                if (message != "")
                    Assert.Equal(message, Label(Base.gameManager.CurrentPopup, "messageLabel"));
            }
        }
    }
}
