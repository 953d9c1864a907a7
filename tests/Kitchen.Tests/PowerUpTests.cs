/*
 * Plays a whole game through typed lines (taps, drags, waits and console commands) and checks
 * premium ingredients, the power-ups on level 4 and the second-chance offer. Each test starts with
 * StartOnTheMap. Most then enter level 4 through StartLevel4, first granting a listed power-up, or
 * adding an extra one with AddToLevel4 before the level starts so that it appears as the fifth
 * button. For the four listed power-ups, the test taps the button whose number equals the
 * power-up's id. Results are read from the inventory, the player's gems and the State_InGame that
 * StartLevel4 returns.
 */
using System;
using System.Linq;
using LorviRa;
using LorviRa.Game.Gameplay;
using LorviRa.Presentation.Shop.Resource;
using TelreTro;
using UnityEngine;
using Xunit;

using static Kitchen.Tests.GameRun;

namespace Kitchen.Tests
{
    /// <summary>Premium ingredients, power-ups and the second chance, played through typed lines.</summary>
    public class PowerUpTests
    {
        /// <summary>
        /// Power-up ids as PowerUp() looks them up. Added is the id AddToLevel4 gives a config
        /// created in the test, so PowerUp(Added) finds it only after AddToLevel4 has run.
        /// </summary>
        private const int TimeFreeze = 1, NoBurn = 2, FastConvert = 3, InstantDelivery = 4, Added = 90;

        /// <summary>
        /// Selects item 0 of the Vegetables category, drags it onto the pan and confirms the
        /// choice. It only works while level 4 is running, and the pan holds a result only after
        /// its convert time.
        /// </summary>
        private static readonly string[] CookPotato =
        {
            "tap Vegetables OnSelect 0", "drag Food(Clone) Pan", "tap Choice(Clone) OnClick"
        };

        /// <summary>
        /// Keeps the premium-ingredient part of the last CustomerScoreAppliedEvent; -1 means no
        /// such event arrived. The premium test registers it before starting the level, so the
        /// delivery's event is caught.
        /// </summary>
        private class ScoreListener : EventListener
        {
            public int premiumScore = -1;

            public void OnEvent(GameEvent evt, object sender)
            {
                if (evt is CustomerScoreAppliedEvent score)
                    premiumScore = score.orderPremiumIngredientScore;
            }
        }

        /// <summary>
        /// Looks up a config by id in the service-located PowerUpsDatabase. For Added this only
        /// works after AddToLevel4 has put the config there.
        /// </summary>
        private static PowerUpConfig PowerUp(int id) => ServiceLocator.Find<PowerUpsDatabase>().GetById(id);

        /// <summary>A new save, the tutorial skipped and every level unlocked, on the map.</summary>
        private static Game StartOnTheMap()
        {
            // The lines run on the game Start just created. The console resets the tutorial
            // sequence to 4 and unlocks all levels, then pausing and exiting, plus a 3-second
            // wait, lead to the map.
            Game game = GameRun.Start();
            Type("console tutorial resetSequence 4", "console levels unlock", "tap State_InGame OnClickPause",
                 "tap Popup_Pause OnExitButtonClick", "wait 3");
            Assert.IsType<State_Map>(game.CurrentState);
            return game;
        }

        /// <summary>Level 4 (fries in a pan, two customers), with lines typed on its start page.</summary>
        private static State_InGame StartLevel4(Game game, params string[] onStartPage)
        {
            // Tapping pin 4 opens Popup_LevelStartPage. The onStartPage lines run while it is
            // open, before OnStartLevel, so console setups such as added conditions apply to the
            // level being started.
            Type("tap LevelPin(Clone)#4 OnClick");
            Type(onStartPage);
            Type("tap Popup_LevelStartPage OnStartLevel", "wait 5");
            return Assert.IsType<State_InGame>(game.CurrentState);
        }

        /// <summary>A power-up the level data do not list, one in stock, as level 4's fifth button.</summary>
        private static void AddToLevel4(PowerUpConfig config)
        {
            // The id must be set before the database Add so that PowerUp(Added) can find the
            // config, and activeTime gives it 10 seconds of run time. The level config loaded from
            // Resources has its list changed in place, which is why the tests call this before
            // StartLevel4.
            config.id = Added;
            config.activeTime = 10;
            Resources.Load<LevelConfig>("GameObjects/Downtown/Levels/Level4").availablePowerUps.Add(config);
            ServiceLocator.Find<PowerUpsDatabase>().Add(config);
            // One in stock, which the later tap on button 5 spends; the helping-hand test checks
            // that the amount drops back to 0.
            config.Grant(1, "Test");
        }

        /// <summary>
        /// The running level's pan presenter. Single throws if there is no converter named Pan, or
        /// more than one.
        /// </summary>
        private static ConvertorPresenter Pan(State_InGame level) => level.Converters().Single(c => c.name == "Pan");

        [Fact]
        public void APremiumIngredientBoughtWithGemsIsConsumedAtStartAndAddsItsBonus()
        {
            Game game = StartOnTheMap();
            FoodConfig potato = ServiceLocator.Find<FoodsDatabase>().GetById(1);
            var stock = new ConsumablePremiumIngredient(potato);
            // With no gems, the purchase popup sends the player to the resource shop and the stock
            // stays at 0.
            Type("tap LevelPin(Clone)#1 OnClick", "tap premiumIngredientIconPrefab(Clone) OnClick",
                 "tap Popup_OnDemandPurchase OnClickBuyButton");
            Assert.NotNull(game.GetPopupInstance<Popup_Resources>());
            Assert.Equal(0, ServiceLocator.Find<ConsumableInventory>().GetStockNumber(stock));

            // After "console more gem" the same purchase succeeds: the player has 4 gems left, 3
            // potatoes in stock, and the potato is listed among the level's premium ingredients.
            Type("tap Popup_Resources Back", "console more gem", "tap Popup_OnDemandPurchase OnClickBuyButton");
            Assert.Null(game.GetPopupInstance<Popup_OnDemandPurchase>());
            Assert.Equal(4, game.player.totalGems);
            Assert.Equal(3, ServiceLocator.Find<ConsumableInventory>().GetStockNumber(stock));
            Assert.Contains(potato, KitchenManager.level.premiumIngredients);

            var score = new ScoreListener();
            ServiceLocator.Find<EventManager>().Register(score);
            Type("tap Popup_LevelStartPage OnStartLevel", "wait 5");
            // Starting the level uses one of the three, so 2 remain.
            Assert.Equal(2, ServiceLocator.Find<ConsumableInventory>().GetStockNumber(stock));
            Type(CookPotato);
            // After 4 seconds the fries are served and dragged onto the order slot, which raises
            // the score event the listener reads.
            Type("wait 4", "tap Kitchen(Clone) OnCloseCategoryConsole", "drag Food(Clone) Serve", "drag Food(Clone) OrderSlot(Clone)");
            // Fries are made from potatoes (base price 4): half of it, rounded up, is the bonus.
            Assert.Equal(2, score.premiumScore);
        }

        [Fact]
        public void APowerUpIsBoughtOnlyWithEnoughGemsAndTimeFreezeStopsTheClockForItsActiveTime()
        {
            Game game = StartOnTheMap();
            State_InGame level = StartLevel4(game);
            // Without gems the buy button opens Popup_Resources and nothing is owned.
            Type("tap PowerUp(Clone)#1 OnClick", "tap Popup_OnDemandPurchase OnClickBuyButton");
            Assert.NotNull(game.GetPopupInstance<Popup_Resources>());
            Assert.Equal(0, PowerUp(TimeFreeze).OwnedAmount());

            Type("tap Popup_Resources Back", "console more gem", "tap Popup_OnDemandPurchase OnClickBuyButton");
            Assert.Null(game.GetPopupInstance<Popup_OnDemandPurchase>());
            Assert.Equal(4, game.player.totalGems);
            Assert.Equal(3, PowerUp(TimeFreeze).OwnedAmount());

            // Tapping the owned button spends one (3 to 2) and starts the freeze.
            Type("tap PowerUp(Clone)#1 OnClick");
            Assert.Equal(2, PowerUp(TimeFreeze).OwnedAmount());
            float frozen = level.stateController.elapsedTime.Value();
            // Elapsed time must not change over 9 seconds and must move by 11 seconds, so the
            // freeze is expected to end between those two points.
            Type("wait 9");
            Assert.Equal(frozen, level.stateController.elapsedTime.Value());
            Type("wait 2");
            Assert.True(level.stateController.elapsedTime.Value() > frozen);
        }

        /// <summary>
        /// Each row gives a power-up id (0 for none), the wait after cooking starts, and whether
        /// the pan has a result by then. FastConvert cooks within 1.2 s, no power-up does not, and
        /// the added InstantConvertConfig cooks within 0.2 s.
        /// </summary>
        [Theory]
        [InlineData(FastConvert, 1.2f, true)]
        [InlineData(0, 1.2f, false)]
        [InlineData(Added, 0.2f, true)]
        public void ConvertPowerUpsCookFasterWhileTheyRun(int powerUp, float wait, bool cooked)
        {
            Game game = StartOnTheMap();
            // The added config must be in the level data before the level starts. FastConvert is
            // already listed, so it only needs stock after the start.
            if (powerUp == Added)
                AddToLevel4(ScriptableObject.CreateInstance<InstantConvertConfig>());
            State_InGame level = StartLevel4(game);
            if (powerUp == FastConvert)
                PowerUp(FastConvert).Grant(1, "Test");
            // Id 0 taps nothing. Added sits on button 5; the others sit on the button numbered
            // like their id.
            if (powerUp != 0)
                Type("tap PowerUp(Clone)#" + (powerUp == Added ? 5 : powerUp) + " OnClick");

            Type(CookPotato);
            Type("wait " + wait);
            Assert.Equal(cooked, Pan(level).result != null);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NoBurnKeepsCookedFoodFromBurning(bool noBurn)
        {
            Game game = StartOnTheMap();
            // The condition is added on the start page. With it, fries left in the pan for 12
            // seconds are expected to burn unless NoBurn is running; the assertion expects the pan
            // to hold a result.
            State_InGame level = StartLevel4(game, "console add condition 1");
            if (noBurn)
            {
                PowerUp(NoBurn).Grant(1, "Test");
                Type("tap PowerUp(Clone)#2 OnClick");
            }

            Type(CookPotato);
            Type("wait 12");
            Assert.Equal(!noBurn, Pan(level).result.IsBurnt);
        }

        [Fact]
        public void InstantDeliveryDeliversThePickedOrder()
        {
            Game game = StartOnTheMap();
            State_InGame level = StartLevel4(game);
            PowerUp(InstantDelivery).Grant(1, "Test");

            // The 3-second wait lets an order appear. The power-up then needs an order slot
            // tapped; it delivers that order and spends the only one in stock.
            Type("wait 3", "tap PowerUp(Clone)#4 OnClick", "tap OrderSlot(Clone) OnClick");
            Assert.Equal(1, level.stateController.totalDeliveredOrders.Value());
            Assert.Equal(0, PowerUp(InstantDelivery).OwnedAmount());
        }

        [Fact]
        public void HelpingHandOpensASlotWithThePickedOrdersIngredients()
        {
            Game game = StartOnTheMap();
            AddToLevel4(ScriptableObject.CreateInstance<HelpingHandConfig>());
            State_InGame level = StartLevel4(game);

            // The same pick sequence as instant delivery, using button 5. After one second the
            // kitchen shows its helping-hand category slot, and the granted power-up is spent.
            Type("wait 3", "tap PowerUp(Clone)#5 OnClick", "tap OrderSlot(Clone) OnClick", "wait 1");
            Assert.True(level.GetComponentInChildren<KitchenPresenter>().helpingHandCategorySlot.activeSelf);
            Assert.Equal(0, PowerUp(Added).OwnedAmount());
        }

        [Fact]
        public void TheFirstLossOffersASecondChanceThatRestartsWithExtraCustomersForThreeGems()
        {
            Game game = StartOnTheMap();
            State_InGame level = StartLevel4(game);
            // Waiting 120 seconds lets level 4 run out in a loss, which opens Popup_SecondChance.
            Type("wait 120");
            Assert.NotNull(game.GetPopupInstance<Popup_SecondChance>());

            // With no gems the offer opens the resource shop. After "console more gem" it is
            // accepted and 11 gems remain.
            Type("tap Popup_SecondChance OnSecondChanceClick");
            Assert.NotNull(game.GetPopupInstance<Popup_Resources>());
            Type("tap Popup_Resources Back", "console more gem", "tap Popup_SecondChance OnSecondChanceClick");
            Assert.Null(game.GetPopupInstance<Popup_SecondChance>());
            Assert.Equal(11, game.player.totalGems);
            // The restarted level has one closing condition, an order cap of 3.
            var closing = Assert.IsType<OrdersClosingConditionChecker>(level.closingController.ConditionCheckers().Single());
            Assert.Equal(3, closing.GetCap());

            // Orders come in again within 10 seconds. After 200 more the level is lost again; the
            // lose state shows and no second offer is made.
            Type("wait 10");
            Assert.True(level.stateController.totalOrders.Value() > 0);
            Type("wait 200");
            Assert.Null(game.GetPopupInstance<Popup_SecondChance>());
            Assert.True(game.GetPopupInstance<Popup_WinLose>().loseState.activeSelf);
        }
    }
}
