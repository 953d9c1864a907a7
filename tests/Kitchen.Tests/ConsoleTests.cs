/*
 * Runs the developer console through Commands.Run, which takes a command group, a command name and
 * the remaining words as arguments. Each test checks the answer string and the effect on player
 * state. The cases cover a successful command, malformed lines that must change nothing, a last
 * text parameter that takes all remaining words, and a snapshot taken in one run and loaded at a
 * later start on the same data folder.
 */
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Unity.Logging;
using TelreTro;
using TelreTro.Console;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void MoreGoldTypedInTheConsoleAddsTwoThousandCoins()
        {
            var game = GameRun.Start();
            int coins = game.player.totalCoins;

            // A command that succeeds answers "OK"; more gold is expected to add 2000 coins.
            Assert.Equal("OK", Commands.Run("more", "gold"));

            Assert.Equal(coins + 2000, game.player.totalCoins);
        }

        [Theory]
        [InlineData("foo bar", "Unknown command 'foo bar'")]
        [InlineData("more gold 5", "'more gold' takes no arguments")]
        [InlineData("Region SetLock 1 maybe", "Bad argument 'maybe' for islock: Int32 index Boolean islock")]
        public void AWrongLineIsAnsweredAndRunsNothing(string line, string answer)
        {
            var game = GameRun.Start();
            int coins = game.player.totalCoins;
            int regions = game.player.regions.Count;
            // The line is split on single spaces, and words[2..] passes everything after the
            // command name, which is an empty array for "foo bar". For example, "Region SetLock 1
            // maybe" passes ["1","maybe"], and "maybe" fails to parse as the Boolean islock, so
            // the answer names that argument and the command's signature.
            var words = line.Split(' ');

            Assert.Equal(answer, Commands.Run(words[0], words[1], words[2..]));

            // A rejected line must not be partly applied: coins and region count stay as they
            // were.
            Assert.Equal(coins, game.player.totalCoins);
            Assert.Equal(regions, game.player.regions.Count);
        }

        [Fact]
        public void TheWordsPastALastTextParameterBelongToIt()
        {
            GameRun.Start();

            // "two" and "words" are two separate arguments, yet the logged message joins them with
            // one space.
            Assert.Equal("OK", Commands.Run("Game", "Log", "two", "words"));

            var logger = (UnityInGameMessageLogger)ServiceLocator.Find<InGameMessageLogger>();
            Assert.Equal("two words", logger.messageLabel.text);
        }

        [Fact]
        public void ASnapshotIsLoadedAtTheNextStartOnlyWhenAskedFor()
        {
            // All three starts share this folder, so whatever one run saves is what the next run
            // loads.
            var folder = GameRun.NewDataFolder();
            var game = GameRun.Start(folder);
            Commands.Run("more", "gold");
            int saved = game.player.totalCoins;
            // Trace with c coins at the start: the first more gold makes c+2000, which is kept as
            // saved and captured in snapshot 1. The second more gold makes c+4000 live, and
            // LoadSnapshot only asks for the snapshot to be loaded at the next start.
            Commands.Run("Dev", "DataSnapShot", "1");
            Commands.Run("more", "gold");
            Commands.Run("Dev", "LoadSnapshot", "1");
            // Quitting ends this run, so the following Start is a new app launch on the same
            // folder.
            Host.ApplicationQuit();

            game = GameRun.Start(folder);
            // The second start loads the snapshot, so coins go back to saved (c+2000) and the
            // c+4000 from the first run is not kept.
            Assert.Equal(saved, game.player.totalCoins);
            Commands.Run("more", "gold");
            Host.ApplicationQuit();

            game = GameRun.Start(folder);
            // The third start shows saved+2000: the snapshot request was used up, and the second
            // run's own save was loaded this time.
            Assert.Equal(saved + 2000, game.player.totalCoins);
        }
    }
}
