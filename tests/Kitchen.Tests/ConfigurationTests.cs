/*
 * Checks how the Unity configuration manager ties service types to configurer assets and how
 * services take their values from those assets. The first test boots the game normally, then looks
 * up configurers by type and reads values from the services that were built from them. The second
 * test builds a manager by hand and fills its configurations list with two configurers of the same
 * type and a null entry. It also registers one configurer directly before calling Init, and
 * expects Init to discard that registration and keep the later of the two same-type assets.
 */
using System.Linq;
using LorviRa.Data.Configuration;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Server;
using LorviRa.Foundation.Base.SplitTesting;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Game.DailyRewardManagement;
using LorviRa.Game.DailyRewardManagement.Base;
using UnityEngine;
using Xunit;

namespace Kitchen.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void ConfigurerAssetsRegisteredByMainConfigureTheServicesThatAskForThem()
        {
            // Start resets the game's statics and boots the scenes, so the ServiceLocator holds
            // only the services of this run.
            GameRun.Start();
            var manager = ServiceLocator.Find<ConfigurationManager>();
            Assert.IsType<UnityConfigurationManager>(manager);

            // One asset may serve several types: the fake server configurer is found under both.
            var fakeServer = manager.FindConfigurer<FakeSplitTestServerCommunicator>();
            Assert.IsType<FakeServerCommunicationManagerConfigurer>(fakeServer);
            // Assert.Same rather than IsType: the test expects one configurer instance to answer
            // lookups for two different service types.
            Assert.Same(fakeServer, manager.FindConfigurer<FakeServerConnection>());
            Assert.IsType<AvatarDatabaseConfigurer>(manager.FindConfigurer<AvatarDatabase>());

            // Services built with Configure(this) hold the assets' values.
            var rewards = ServiceLocator.Find<DailyRewardManager>().CurrentRewardCollection();
            // These expected values come from the assets that Main registers: five rewards in the
            // current collection, and the first one is 100 gold.
            Assert.Equal(5, rewards.rewards.Count);
            var first = Assert.IsType<CurrencyDailyReward>(rewards.Get(0));
            Assert.Equal(Shop.Currency.Type.Gold, first.GetCurrency().type);
            Assert.Equal(100, first.GetCurrency().value);
            // The ids are sorted before comparing, so the order in which the database stores its
            // avatars does not matter.
            Assert.Equal(new[] {1, 2, 3}, ServiceLocator.Find<AvatarDatabase>().GetAll().Select(a => a.id).OrderBy(i => i));
            Assert.Equal("Silver League", ServiceLocator.Find<LeagueDatabase>().GetById(2).description);
            // Even a freshly constructed connection is expected to carry the configured cohort
            // response.
            Assert.Equal("{\"cohortVersion\":2}", new FakeServerConnection().cohortResponse);
        }

        [Fact]
        public void InitDropsEarlierRegistrationsAndALaterAssetForTheSameTypeWins()
        {
            GameRun.Start();
            var first = ScriptableObject.CreateInstance<LeagueDatabaseConfigurer>();
            var second = ScriptableObject.CreateInstance<LeagueDatabaseConfigurer>();
            // The manager is built on a new GameObject rather than taken from the ServiceLocator,
            // so its list holds only what the test adds below.
            var manager = new GameObject("Configuration").AddComponent<UnityConfigurationManager>();
            manager.configurations.Add(first);
            manager.configurations.Add(null);
            manager.configurations.Add(second);
            // This registration is made before Init, and the assertion after Init expects it to be
            // gone.
            manager.Register<AvatarDatabase>(ScriptableObject.CreateInstance<AvatarDatabaseConfigurer>());

            manager.Init();

            // Of the two assets for LeagueDatabase, the one added later is the one kept, and the
            // null entry between them is passed over without an exception.
            Assert.Same(second, manager.FindConfigurer<LeagueDatabase>());
            Assert.Null(manager.FindConfigurer<AvatarDatabase>());
            // Removing the entry makes FindConfigurer return null again instead of falling back to
            // the earlier asset.
            manager.RemoveConfigurer<LeagueDatabase>();
            Assert.Null(manager.FindConfigurer<LeagueDatabase>());
        }
    }
}
