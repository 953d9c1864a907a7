/*
 * Checks a fresh save. The first start goes straight into tutorial level 1 in the Downtown region,
 * and exactly one customer is active after five seconds of game time. After the tutorial is
 * skipped through the console command and the app quits, a restart on the same data folder opens
 * the map. The map shows level pins 1 to 3, and only the first is unlocked.
 */
using System.Linq;
using TelreTro;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class BootTests
    {
        [Fact]
        public void NewSaveStartsInTutorialLevel1AndTheMapOnceTheTutorialIsSkipped()
        {
            string folder = GameRun.NewDataFolder();
            Game game = GameRun.Start(folder);

            var level = Assert.IsType<State_InGame>(game.CurrentState);
            Assert.Equal(1, level.levelConfiguration.levelIndex);
            Assert.Equal("Downtown", KitchenManager.region.displayName_en);
            GameRun.Wait(5);
            Assert.Single(level.customerController.ActiveCustomers());

            TelreTro.Console.Commands.Run("tutorial", "skip");
            Host.ApplicationQuit();
            game = GameRun.Start(folder);
            GameRun.Wait(0.5f);

            var map = Assert.IsType<State_Map>(game.CurrentState);
            var pins = map.mapPresenter.levelItemsContent.GetComponentsInChildren<SelectLevelItem>();
            Assert.Equal(new[] { 1, 2, 3 }, pins.Select(p => p.data.levelRef.levelIndex));
            Assert.Equal(new[] { true, false, false }, pins.Select(p => p.data.isUnlocked));
        }
    }
}
