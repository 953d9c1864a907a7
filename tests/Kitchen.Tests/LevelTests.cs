/*
 * Tests levels both end to end and through their controllers in isolation. The full-game tests
 * drive the UI with GameRun.Type lines: a map pin starts a level, serving fries wins it, and
 * letting customers leave loses it, followed by a retry. Another test checks that retrying from
 * the pause menu is refused without energy. The unit-style tests build LevelStateController,
 * LevelScoreController, LevelWinningController, Customer and LevelData directly. They check coin
 * scoring per order, win conditions, and the star tiers with their energy and xp.
 */
using System;
using System.Linq;
using System.Reflection;
using LorviRa.Game.Gameplay;
using LorviRa.Game.Gameplay.CustomerBehaviors;
using LorviRa.Presentation.LevelStartPresentation;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Kitchen.Tests.GameRun;

namespace Kitchen.Tests
{
    public class LevelTests
    {
        private static bool Shown(GameState popup, string text)
        {
            // Matches a Text child's content exactly, so text that only contains the phrase does
            // not count.
            return popup.GetComponentsInChildren<Text>().Any(t => t.text == text);
        }

        [Fact]
        public void ALevelPinStartsTheLevelAndServingTheOrderWinsIt()
        {
            Game game = StartOnTheMap();
            Type("tap LevelPin(Clone) OnClick");
            Assert.NotNull(game.GetPopupInstance<Popup_LevelStartPage>());
            Type("tap Popup_LevelStartPage OnStartLevel", "wait 5");
            var level = Assert.IsType<State_InGame>(game.CurrentState);
            // Starting the level cost one energy from the full ten.
            Assert.Equal(9, game.player.energy);

            Type(ServeFries);
            Type("wait 4");

            var result = game.GetPopupInstance<Popup_WinLose>();
            Assert.True(result.winState.activeSelf);
            int earned = level.stateController.totalCoins.Value();
            // The coin range follows from the scoring test below: a base price of 20 plus a
            // patience tip from 1 to the full 10, depending on how long the serve took.
            Assert.InRange(earned, 21, 30);
            Assert.Equal(earned.ToString(), result.coinRewardLabel.target.text);
            Assert.Equal("10", result.xpRewardLabel.target.text);
            Assert.Equal(earned, game.player.totalCoins);
            Assert.Equal(10, game.player.totalXp);
            Assert.True(result.easyRewardImage.gameObject.activeSelf);
            // Winning the first map level unlocks the level with index 2, and the map then shows
            // two unlocked pins.
            Assert.True(KitchenManager.GetAllLevelsData().Single(l => l.levelRef.levelIndex == 2).isUnlocked);

            Type("tap Popup_WinLose OnCloseButton", "wait 4");
            var map = Assert.IsType<State_Map>(game.CurrentState);
            Assert.Equal(2, map.mapPresenter.levelItemsContent.GetComponentsInChildren<SelectLevelItem>().Count(p => p.data.isUnlocked));
        }

        [Fact]
        public void CustomersLeavingLoseTheLevelAndRetrySpendsEnergyAgain()
        {
            Game game = StartOnTheMap();
            // Fifty seconds with nothing served: customers run out of patience, which loses the
            // level.
            Type("tap LevelPin(Clone) OnClick", "tap Popup_LevelStartPage OnStartLevel", "wait 50");

            // The first loss of the session offers a second chance; declining it shows the loss.
            Assert.NotNull(game.GetPopupInstance<Popup_SecondChance>());
            Type("tap Popup_SecondChance OnNoClick");
            var result = game.GetPopupInstance<Popup_WinLose>();
            Assert.True(result.loseState.activeSelf);
            Assert.False(result.winState.activeSelf);
            Assert.True(Shown(result, "Level failed"));
            Assert.Equal(0, game.player.totalCoins);
            Assert.False(KitchenManager.level.isUnoStarPassed);
            // Energy stays at 9 after the loss, because nothing is refunded; the retry below takes
            // it to 8.
            Assert.Equal(9, game.player.energy);

            var lost = game.CurrentState;
            Type("tap Popup_WinLose OnRetryLevel", "wait 3");
            Assert.Equal(8, game.player.energy);
            // A retry builds a new in-game state with zero delivered orders rather than resetting
            // the lost one.
            Assert.NotSame(lost, game.CurrentState);
            Assert.Equal(0, Assert.IsType<State_InGame>(game.CurrentState).stateController.totalOrders.Value());
        }

        [Theory]
        [InlineData(10, true)]
        [InlineData(0, false)]
        public void RetryFromPauseSpendsEnergyOnlyWhenThereIsEnough(int energy, bool restarts)
        {
            Game game = GameRun.Start();
            // Consuming 10 minus the wanted amount leaves exactly that amount: 10 consumes nothing
            // and 0 consumes all ten, starting from the tutorial level that Start lands in.
            Type("console consume energy " + (10 - energy), "wait 2");
            var before = game.CurrentState;

            Type("tap State_InGame OnClickPause", "tap Popup_Pause OnRetryButtonClick", "wait 3");

            Assert.Equal(restarts ? energy - 1 : energy, game.player.energy);
            Assert.Equal(restarts, before != game.CurrentState);
            // Without energy the retry is refused: the state stays the same and a warning popup
            // opens instead.
            Assert.Equal(!restarts, game.GetPopupInstance<Popup_Warning>() != null);
        }

        [Theory]
        [InlineData(20f, 0, 24)]  // half the patience left: tip 10 * 0.5^1.5 rounds up to 4
        [InlineData(0f, 1, 32)]   // a premium potato (price 4) adds half its price
        public void AServedOrderEarnsItsBasePriceATipForPatienceLeftAndAPremiumBonus(float waited, int premium, int coins)
        {
            StartOnTheMap();
            RecipeConfig fries = KitchenManager.region.recipes.Single(r => r.displayName_en == "Fries");
            var state = new LevelStateController();
            var score = new LevelScoreController(state);
            if (premium > 0)
                score.AddPremiumIngredient(fries.operations[0].inputs[0]);
            var customers = new LevelCustomerController();
            var order = new FoodOrder(fries, fries.baseLifeTime);
            // The serviced callback sends the customer to the score controller, which adds the
            // coins to the state; the leaving callback does nothing here.
            var customer = new Customer(new NormalCustomerBehavior(customers), order, c => score.CalculateScoreForServicedCustomer(c), c => { });
            customer.StartOrder();
            // Waiting is simulated by adding time to the order instead of letting frames run.
            order.AddPassedTime(waited);

            order.Deliver();

            // Traced: at 20 s waited the tip is 10 × 0.5^1.5 ≈ 3.54, which rounds up to 4, giving
            // 20 + 4 = 24. At 0 s the full tip of 10 plus half of the premium potato's price 4
            // gives 20 + 10 + 2 = 32.
            Assert.Equal(coins, state.totalCoins.Value());
        }

        [Theory]
        [InlineData(LevelConfig.WinCondition.Type.ByCoins, 40, 39, 5, false)]
        [InlineData(LevelConfig.WinCondition.Type.ByCoins, 40, 40, 1, true)]
        [InlineData(LevelConfig.WinCondition.Type.ByDeliveries, 2, 100, 1, false)]
        [InlineData(LevelConfig.WinCondition.Type.ByDeliveries, 2, 0, 2, true)]
        public void TheGoalDecidesWinOrLoss(LevelConfig.WinCondition.Type goal, int amount, int coins, int deliveries, bool wins)
        {
            var state = new LevelStateController();
            var winning = new LevelWinningController(state);
            // The cases show the thresholds are inclusive: with ByCoins 40, 39 coins lose and 40
            // win. With ByDeliveries 2, one delivery loses even with 100 coins, and two win with
            // none.
            winning.SetWinCondition(new LevelConfig.WinCondition { type = goal, amount = amount }.ConvertToGameplayCondition());
            // Nullable, so if the ended listener is never called the result stays null and fails
            // both expected values.
            LevelWinningController.EndResult? ended = null;
            winning.AddLevelEndedListener((condition, result) => ended = result);
            state.AddScore(coins);
            for (int i = 0; i < deliveries; i++)
                state.IncrementDeliveredOrders();

            winning.CheckLevelResult();

            Assert.Equal(wins ? LevelWinningController.EndResult.Win : LevelWinningController.EndResult.Lose, ended);
        }

        [Theory]
        [InlineData(0, 0, LevelData.Difficulty.unoStar, 1, 10)]
        [InlineData(1, 1, LevelData.Difficulty.dueStar, 1, 15)]
        [InlineData(2, 2, LevelData.Difficulty.treStar, 2, 20)]
        [InlineData(3, 3, LevelData.Difficulty.treStar, 2, 20)]
        public void EachWinEarnsTheNextStarAndTheNextTierCostsAndPaysItsOwn(int wins, int stars, LevelData.Difficulty next, int energy, int xp)
        {
            GameRun.Start();
            var level = new LevelData(KitchenManager.region.levels.Single(l => l.levelIndex == 1), true);
            level.SetLevelDifficulty();
            level.SetLevelConfiguration();
            // Each win is followed by the same SetLevelDifficulty and then SetLevelConfiguration
            // calls as at the start, so the tier and config are recomputed from the new star
            // count.
            for (int i = 0; i < wins; i++)
            {
                level.LevelFinished(true);
                level.SetLevelDifficulty();
                level.SetLevelConfiguration();
            }

            // After three wins the level has three stars but stays at treStar, with 2 energy and
            // 20 xp; the tiers stop there.
            Assert.Equal(stars, level.CurrentStar());
            Assert.Equal(next, level.difficulty);
            Assert.Equal(energy, KitchenManager.RequiredEnergy(level));
            Assert.Equal(xp, level.levelConfig.reward.xpReward);
        }
    }
}
