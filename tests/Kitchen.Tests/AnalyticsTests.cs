using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.adjust.sdk;
using LorviRa;
using LorviRa.AntiCheat;
using LorviRa.Data.Configuration;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Presentation;
using LorviRa.Presentation.DailyRewardPresentation;
using NiceJson;
using LorviRa.Utiltiy.Base;
using LorviRa.Foundation.Base.Server;
using TelreTro;
using TelreTro.Console;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class AnalyticsTests
    {
        /// <summary>The ServerConnection service in the game's place: keeps the requests it is sent.</summary>
        private class SentRequests : ServerConnection
        {
            /// <summary>
            /// Only filled here; the test reads it after the stage to find the posted log among
            /// whatever else was sent.
            /// </summary>
            public readonly List<HTTPRequest> requests = new List<HTTPRequest>();

            /// <summary>
            /// Records the request and calls neither callback, so the sender never gets an answer
            /// or an error back.
            /// </summary>
            public void Request(HTTPRequest request, System.Action<string> onSuccess, System.Action<string> onFailure)
            {
                requests.Add(request);
            }
        }

        [Fact]
        public void PausingTheGameSchedulesTheEnergyFullDailyRewardAndNextDayPushes()
        {
            GameRun.StartOnTheMap();
            GameRun.Type("console consume energy 4", "console DailyReward Claim");
            var pushes = new List<string>();
            // Subscribed after the setup commands, so only pushes logged from here on are
            // collected, and the prefix check drops every other log line.
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (message.StartsWith("[Push] in")) pushes.Add(message);
            };

            Host.ApplicationPause(true);

            // 4 missing energy take two regeneration periods of 900 s, counted from the last tick.
            Assert.Equal(3, pushes.Count);
            // The pattern accepts 1700 to 1899 seconds, so the assertion holds however much of the
            // current period has already passed.
            Assert.Matches(@"^\[Push\] in 1[78]\d\d s .*energy is full", pushes[0]);
            // The second push must carry the localized text with this id, looked up through the
            // same service the game uses.
            Assert.Contains(LocalizationService.Get(111600), pushes[1]);
            // 86400 seconds is one day.
            Assert.Contains("in 86400 s", pushes[2]);
        }

        [Fact]
        public void APlayedStageIsRecordedGzippedAndPostedToTheLogServerOnThisMachine()
        {
            GameRun.StartOnTheMap();
            var sent = new SentRequests();
            // The old service is unregistered first so that lookups during the stage hand out the
            // recorder.
            ServiceLocator.UnRegister<ServerConnection>();
            ServiceLocator.Register(sent);

            GameRun.Type("tap LevelPin(Clone) OnClick", "tap Popup_LevelStartPage OnStartLevel", "wait 5");
            GameRun.Type(GameRun.ServeFries);
            GameRun.Type("wait 4");

            // Single fails if the stage posted its log more than once or not at all; requests to
            // other urls are allowed.
            var log = Assert.Single(sent.requests, r => r.url.EndsWith("/match/log"));
            Assert.Equal("127.0.0.1/match/log", log.url);
            Assert.Equal(HTTPRequestType.POST, log.requestType);
            var body = JsonNode.ParseJsonString(log.body);
            Assert.Equal(1, (int)body["stage"]);
            Assert.Equal("true", body["completed"].ToJsonString());
            // The session arrives compressed inside the data field and must decompress into JSON
            // with metadata and at least one record.
            var session = JsonNode.ParseJsonString(StringCompressionUtility.UnCompress((string)body["data"]));
            Assert.True(session.ContainsKey("Meta"));
            Assert.NotEqual(0, ((JsonArray)session["Records"]).Count);
        }

        private static Dictionary<string, string> Parameters(AdjustEvent adjustEvent)
        {
            // ToDictionary throws on a repeated key, so an event carrying a duplicate parameter
            // fails the test here.
            return adjustEvent.StandInPartnerParameters.ToDictionary(p => p.Key, p => p.Value);
        }

        private static Dictionary<string, string> DevToDevParameters(string eventName)
        {
            // Takes the latest custom event of that name; Last throws if none was sent.
            var sent = DevToDev.Analytics.StandInCustomEvents.Last(e => e.Key == eventName).Value;
            return sent.StandInParameters.ToDictionary(p => p.Key, p => p.Value.ToString());
        }

        [Fact]
        public void AGoldChangeIsSentToBothSinksWithThePlayersStateUnderTheCallbackNames()
        {
            var game = GameRun.Start();
            var player = game.player;
            // Read before the command, because currency2_inv must equal the total from before the
            // 2000 gold are added.
            int coins = player.totalCoins;
            ClearSentEvents();

            Assert.Equal("OK", Commands.Run("more", "gold"));

            // The parameters are read when the event is sent, which is before the new total is
            // stored.
            var sent = Adjust.StandInTrackedEvents.Last(e => e.StandInEventToken == "khhagt");
            var adjust = Parameters(sent);
            Assert.Equal("gold", adjust["currency_name"]);
            Assert.Equal("2000", adjust["amount"]);
            Assert.Equal(player.level.ToString(), adjust["player_level"]);
            Assert.Equal(player.energy.ToString(), adjust["currency1_inv"]);
            Assert.Equal(coins.ToString(), adjust["currency2_inv"]);
            Assert.Equal(player.totalGems.ToString(), adjust["currency3_inv"]);
            Assert.Contains("time_in_page", adjust.Keys);

            var devToDev = DevToDevParameters(AnalyticsEventType.SinkAndSource.ToString());
            // DevToDev gets pairs joined with '=', built from the same values that Adjust receives
            // as separate parameters.
            Assert.Equal(player.energy + "=" + player.totalGems, devToDev["energy-gem"]);
            Assert.Equal(coins.ToString(), devToDev["gold"]);
            Assert.Equal(player.level.ToString(), devToDev["player_level"]);
            Assert.Equal(adjust["max_stage"] + "=" + adjust["max_star"], devToDev["max_stage-max_star"]);
            Assert.Equal(adjust["cur_stage"] + "=" + adjust["cur_star"], devToDev["stage-star"]);
            // The left side of this pair is empty and the right side holds the amount.
            Assert.Equal("=2000", devToDev["item_amount"]);
        }

        [Theory]
        [InlineData(AnalyticsEventType.ShopOpen, "TimeInShop")]
        [InlineData(AnalyticsEventType.TutorialStep, "TutorialStepTime")]
        [InlineData(AnalyticsEventType.KitchenCombo, "TimeInMatch")]
        public void EachEventGetsTheTimerOfItsNumberRange(AnalyticsEventType eventType, string timer)
        {
            // An empty config list means no entry adds or removes anything, so only the defaults
            // for the event type remain: twelve shared names plus one timer.
            var data = ScriptableObject.CreateInstance<AdjustScriptableObject>();
            data.analyticsEventData = new List<AdjustScriptableObject.AnalyticsConfigData>();

            var parameters = data.GetListOfParameters(eventType);

            Assert.Equal(new[] { "PlayerLevel", "MaxStage", "MaxStar", "Xp", "Energy", "Gold", "Gem", "Salt", "Stage", "Star", "MatchId", "InternetStatus", timer }, parameters);
        }

        [Fact]
        public void AppStartEventsGetOnlyWhatTheirEntryAdds()
        {
            var data = ScriptableObject.CreateInstance<AdjustScriptableObject>();
            data.analyticsEventData = new List<AdjustScriptableObject.AnalyticsConfigData>
            {
                new AdjustScriptableObject.AnalyticsConfigData { EventType = AnalyticsEventType.AppOpen, TimeInShop = true }
            };

            // An entry for an app-start event replaces the defaults entirely, so only the flag set
            // on it is listed.
            Assert.Equal(new[] { "TimeInShop" }, data.GetListOfParameters(AnalyticsEventType.AppOpen));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnlyACoinValueChangedOutsideThePlayerSettersRaisesTheCheatEvent(bool tampered)
        {
            var game = GameRun.Start();
            var player = game.player;
            int before = player.totalCoins;
            if (tampered)
                typeof(Player).GetField("_totalCoins", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, before + 5000);
            ClearSentEvents();

            Commands.Run("more", "gold");

            // A list is kept rather than using Single, so the untampered case can assert that no
            // such event was sent.
            var cheats = Adjust.StandInTrackedEvents.Where(e => e.StandInEventToken == "1g5b9c").ToList();
            if (!tampered)
            {
                Assert.Empty(cheats);
                return;
            }
            var cheat = Parameters(Assert.Single(cheats));
            Assert.Equal("cheat", cheat["Type"]);
            Assert.Equal("COIN", cheat["detail"]);
            // The value the setter was given as current and the new one, then the four copies that
            // still hold the value from before the edit.
            int current = before + 5000;
            // With before = 1000 the expected string is 6000_8000_1000_1000_1000_1000.
            Assert.Equal(string.Join("_", current, current + 2000, before, before, before, before), cheat["activity_source"]);
        }

        [Fact]
        public void AnEditThatRaisesOneHalfOfTheSecretCoinsIsReportedWithTheRawHalves()
        {
            var game = GameRun.Start();
            int before = game.player.totalCoins;
            var data = typeof(Player).GetField("antiCheatData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.player);
            var secretField = typeof(AntiCheatData).GetField("secretTotalCoins", BindingFlags.Instance | BindingFlags.NonPublic);
            // Re-encrypts a higher value into one secret copy. Writing secret back into the field
            // makes the edit stick if SecretInt is a value type, since GetValue then returns a
            // boxed copy.
            object secret = secretField.GetValue(data);
            typeof(SecretInt).GetField("_value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(secret, ((SecretInt) secret).EncryptValue(before + 5000));
            secretField.SetValue(data, secret);
            ClearSentEvents();

            Commands.Run("more", "gold");

            var cheat = Parameters(Assert.Single(Adjust.StandInTrackedEvents, e => e.StandInEventToken == "1g5b9c"));
            // Only the fourth value shows the edit: with before = 1000 the string is
            // 1000_3000_1000_6000_1000_1000.
            Assert.Equal(string.Join("_", before, before + 2000, before, before + 5000, before, before), cheat["activity_source"]);
        }

        [Fact]
        public void OpeningTheDailyRewardPopupSendsTheWeekAndDayItShows()
        {
            var game = GameRun.Start();
            // Week 1, day 3 is expected back as "1-3" in full_index.
            ServiceLocator.Find<DailyRewardManager>().SetCurrentRewardIndexs(1, 3);

            game.OpenPopup<Popup_DailyReward>().Setup();

            Assert.Equal("1-3", DevToDevParameters(AnalyticsManager.Event.dailyReward)["full_index"]);
        }

        [Fact]
        public void WinningTheStageThatOpensAnItemBadgesItInTheShopAcrossARestartUntilTapped()
        {
            // Both starts share this fresh folder, so the badge must survive through saved data
            // alone.
            var folder = GameRun.NewDataFolder();
            var game = GameRun.Start(folder);
            var level = KitchenManager.region.levels.Single(l => l.levelIndex == 1);
            var item = game.inventoryModel.specialItemConfigs.First(i => i.minRequiredStage == level);
            // Finishing level index 1 with success set to true should open the item whose minimum
            // stage is that level.
            ServiceLocator.Find<EventManager>().Propagate(new StageFinishEvent(KitchenManager.region.id, level.id, 0, level.type, true), null);
            // Quitting ends the first run, so the second start reads only what the folder holds.
            Host.ApplicationQuit();

            GameRun.Start(folder);
            var center = ServiceLocator.Find<GameNotificationCenter>();
            Assert.True(center.HasNotification(GameNotificationTags.ShopItem, item.id.ToString()));
            ServiceLocator.Find<GameStateTransitionManager>().GoToShop();
            // The shop cells are looked up only after this wait.
            GameRun.Wait(3f);
            var cell = Object.FindObjectsOfType<ShopItemConvertorItemPresenter>().Single(p => p.item.id == item.id);
            Assert.True(cell.notificationImage.gameObject.activeSelf);

            // Tapping the cell must clear both the badge image and the stored notification.
            cell.OnClick();

            Assert.False(cell.notificationImage.gameObject.activeSelf);
            Assert.False(center.HasNotification(GameNotificationTags.ShopItem, item.id.ToString()));
        }

        /// <summary>
        /// Called after setup, so events captured at game start or in earlier tests cannot satisfy
        /// later lookups.
        /// </summary>
        private static void ClearSentEvents()
        {
            Adjust.StandInTrackedEvents.Clear();
            DevToDev.Analytics.StandInCustomEvents.Clear();
        }
    }
}
