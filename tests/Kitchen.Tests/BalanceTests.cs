using System.Diagnostics;
using LorviRa.Foundation.Base.SplitTesting;
using LorviRa.Game.DailyRewardManagement.Base;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class BalanceTests
    {
        /// <summary>
        /// Starts the game as GameRun does, with the split test communicator Main picks set by the
        /// FakeServerCommunicationManagerConfigurer asset (loaded first, so the boot gets the same
        /// instance).
        /// </summary>
        private static void Boot(string folder, bool useFakeServer, string configsReply = null)
        {
            GameRun.Reset(folder);
            var fake = Resources.Load<FakeServerCommunicationManagerConfigurer>("Configurations/FakeServerCommunicationManagerConfigurer");
            fake.useFakeServer = useFakeServer;
            if (configsReply != null)
                fake.configsResponse = configsReply;
            Scenes.CreateBoot();
            // The real server's request fails in real time, off the frame loop.
            var watch = Stopwatch.StartNew();
            while (!Started() && watch.Elapsed.TotalSeconds < 10)
                Program.Wait(1f, Started);
        }

        private static bool Started()
        {
            return Base.gameManager != null && Base.gameManager.CurrentState != null;
        }

        [Theory]
        // The fake server assigns cohort 2 and serves a new day starting at 6 o'clock.
        [InlineData(true, null, false, 2, 6)]
        // An unreadable served config counts as a failure: nothing cached, the asset's hour 0 stays.
        [InlineData(true, "not json", false, 2, 0)]
        // The real server (a closed local port) fails: no cohort, nothing cached.
        [InlineData(false, null, false, -1, 0)]
        // The real server fails after an earlier start cached "BalanceConfigData": that config is parsed.
        [InlineData(false, null, true, 2, 6)]
        public void BootWaitsOnCohortAndBalanceAndEndsTheSplashWhateverTheServerAnswers(
            bool useFakeServer, string configsReply, bool startedBefore, int cohort, int dayStartHour)
        {
            var folder = GameRun.NewDataFolder();
            if (startedBefore)
            {
                Boot(folder, true);
                Host.ApplicationQuit();
            }

            Boot(folder, useFakeServer, configsReply);

            Assert.True(Started());
            Assert.IsType(useFakeServer ? typeof(FakeSplitTestServerCommunicator) : typeof(LorviRa.Foundation.Unity.SplitTesting.UnitySplitTestServerCommunicator),
                ServiceLocator.Find<SplitTestServerCommunicator>());
            Assert.Equal(cohort, ServiceLocator.Find<UserCohortAssignmentManager>().AssignedCohortVersion());
            // The daily reward manager is built after the balance: its next reward day starts at
            // the served hour.
            Assert.Equal(dayStartHour, ServiceLocator.Find<DailyRewardManager>().NextRewardDate().Hour);
            Assert.Equal(dayStartHour == 6, PlayerPrefsEx.HasKey("BalanceConfigData"));
        }
    }
}
