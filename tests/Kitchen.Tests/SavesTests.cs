/*
 * Checks that a save written on one data folder survives a restart, and that a version 4 save is
 * migrated to save version 5. WriteVersion4Save resets a new folder and fills PlayerPrefs as a
 * version 4 build left them. A test then either starts the game on that folder, or builds the
 * transformation manager itself from the version found in the save and runs it. The version 5 step
 * removes the old progress, stores a gem reward and an intro flag, and the old-user intro pays
 * those gems when continued. Host.ApplicationQuit between two GameRun.Start calls on the same
 * folder lets the second start load what the first left.
 */
using LorviRa;
using LorviRa.Foundation.Base.PersistentDataTransformation;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Presentation;
using Profile;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Commands = TelreTro.Console.Commands;

namespace Kitchen.Tests
{
    public class SavesTests
    {
        /// <summary>
        /// A save as a version 4 build left it: the "profile" JSON (ProfileVer3 layout, version 4)
        /// and the progress keys the V5 reseter clears; no "SaveVersion" key unless given.
        /// </summary>
        private static string WriteVersion4Save(int coins, int gems, int level, bool progress, int saveVersion = -1)
        {
            // Each call uses a new, reset folder and returns it, so the later start reads only the
            // keys written here.
            var folder = GameRun.NewDataFolder();
            GameRun.Reset(folder);
            // Constructed with 4, the profile carries version 4. The version tests show this
            // decides the migration when no SaveVersion key is written.
            var profile = new ProfileVer3(4) { totalCoin = coins, totalGem = gems, level = level };
            var region = new ProfileVer1.RegionProgressData { id = 1, isUnlocked = true };
            profile.regionProgressDatas.Add(region);
            // The mega-ingredient record is always present; progress only raises its numberFound
            // from 0 to 10.
            profile.megaIngredientsProgressDatas.Add(new ProfileVer1.MegaIngredientsProgressData { id = 1, numberFound = progress ? 10 : 0 });
            if (progress)
            {
                // 801 at level 3 cost 5000 coins, set 20101 2000; stage 2004 (two stars) paid 1050
                // coins and 2 salts, VIP stage 2007 (three stars) 3700 coins and 1 salt; the cooked
                // recipe 500027 is worth 5 salts.
                profile.currentConvertors.Add(new ProfileVer2.ConvertorProgressData { id = 801, level = 3 });
                profile.ownedConvertorItems.Add(20101);
                region.levelProgressDatas.Add(new ProfileVer1.LevelProgressData { id = 2004, isUnlocked = true, isPlayed = true, starLevelPassed = 2 });
                region.levelProgressDatas.Add(new ProfileVer1.LevelProgressData { id = 2007, isUnlocked = true, isPlayed = true, starLevelPassed = 3 });
                region.megaRecipeProgressDatas.Add(new ProfileVer1.MegaRecipeProgressData { id = 500027, isUnlocked = true, isCooked = true });
            }
            // The profile is stored as JsonUtility JSON under "profile". The migration test checks
            // that tutorialStatus is gone afterwards.
            PlayerPrefs.SetString("profile", JsonUtility.ToJson(profile));
            PlayerPrefs.SetInt("tutorialStatus", 4);
            PlayerPrefs.SetString("Analytics_Data", "{}");
            // The default -1 leaves the key out, so the version comes from the profile.
            if (saveVersion >= 0)
                PlayerPrefs.SetInt("SaveVersion", saveVersion);
            return folder;
        }

        [Fact]
        public void AFirstStartWritesTheSaveAndASecondStartLoadsIt()
        {
            var folder = GameRun.NewDataFolder();
            var game = GameRun.Start(folder);
            // On a new folder, the first start already writes SaveVersion 5 and a profile.
            Assert.Equal(5, PlayerPrefs.GetInt("SaveVersion", -1));
            Assert.True(PlayerPrefs.HasKey("profile"));

            // Changes gold, unlocks 3 levels, toggles music and claims the daily reward. The
            // values read next must come back after the restart.
            Commands.Run("change", "gold", new[] { "1234" });
            Commands.Run("levels", "unlock", new[] { "3" });
            Commands.Run("Music", "Toggle", new string[0]);
            Commands.Run("DailyReward", "Claim", new string[0]);
            var rewards = ServiceLocator.Find<DailyRewardManager>();
            var coins = game.player.totalCoins;
            var rewardIndex = rewards.CurrentRewardIndex();
            var rewardDate = rewards.LastRewardDate();
            // The claim moves the reward index off 0, so the equality after the restart cannot be
            // met by a default value.
            Assert.NotEqual(0, rewardIndex);
            Host.ApplicationQuit();

            game = GameRun.Start(folder);
            Assert.Equal(coins, game.player.totalCoins);
            Assert.Equal(3, game.player.regions[0].levelsUnlocked.Count);
            Assert.True(ServiceLocator.Find<GameSoundService>().IsMusicMuted());
            rewards = ServiceLocator.Find<DailyRewardManager>();
            Assert.Equal(rewardIndex, rewards.CurrentRewardIndex());
            Assert.Equal(rewardDate, rewards.LastRewardDate());
            // The claim was kept as well, so no reward is available right after reopening.
            Assert.False(rewards.IsRewardAvailable());
        }

        [Fact]
        public void AVersion4SaveIsMigratedAtStartAndTheIntroGrantsTheGemsOnce()
        {
            // 10000 coins, 50 gems, level 5 with progress: the same inputs as the first calculator
            // row, which expects 164 gems.
            var folder = WriteVersion4Save(10000, 50, 5, true);
            var game = GameRun.Start(folder);

            Assert.Equal(5, PlayerPrefs.GetInt("SaveVersion", -1));
            Assert.Equal(164, PlayerPrefs.GetInt(OldUserIntroductionState.RewardedGemsKey, 0));
            Assert.False(PlayerPrefs.HasKey("tutorialStatus"));
            var intro = Assert.IsType<OldUserIntroductionState>(game.CurrentState);
            Assert.Equal("164", intro.gemAmountText.target.text);
            Assert.True(intro.purchaseGemMessage.gameObject.activeSelf);
            // The old progress is gone: a fresh version 4 profile.
            Assert.Equal(0, game.player.totalCoins);
            Assert.Equal(1, game.player.level);

            // Continue pays the stored gems. Half a second later they are on the player and the
            // intro flag is removed, so the next start on this folder skips the intro and does not
            // pay again.
            intro.Continue();
            GameRun.Wait(0.5f);
            Assert.Equal(164, game.player.totalGems);
            Assert.False(PlayerPrefs.HasKey(OldUserIntroductionState.ShowOldUserIntroductionKey));
            Host.ApplicationQuit();

            game = GameRun.Start(folder);
            Assert.IsNotType<OldUserIntroductionState>(game.CurrentState);
            Assert.Equal(164, game.player.totalGems);
        }

        /// <summary>
        /// Gems = max(0, coins gained / 80) + max(0, salts * 2) + old gems - 7 per level above 1
        /// - 10, kept between 0 and 700, and stored only from 25 up (else the intro's default).
        /// </summary>
        [Theory]
        [InlineData(10000, 50, 5, true, 164)]
        [InlineData(2000, 30, 1, false, -1)]
        [InlineData(0, 100, 3, false, 76)]
        [InlineData(200000, 0, 1, false, 700)]
        public void TheV5CalculatorTurnsTheOldProfileIntoRewardedGems(int coins, int gems, int level, bool progress, int expected)
        {
            // Runs only the migration, without starting the game: the saved version comes from the
            // save, the target is 5, and the Kitchen initializer supplies the steps before
            // Transfom runs them. Nothing consumes the reward key or the intro flag. For example,
            // row 3 has 0 coins, 100 gems and level 3: 0 + 0 + 100 - 14 - 10 = 76. Row 4's 200000
            // coins push the sum past the cap, so it is stored as 700.
            WriteVersion4Save(coins, gems, level, progress);
            var manager = new BasicPersistentDataTransformationManager();
            manager.SetSaveVersions(KitchenPersistentDataTransformationInitializer.DetermineSavedSaveVersion(), 5);
            KitchenPersistentDataTransformationInitializer.Init(manager);
            manager.Transfom();

            Assert.Equal(expected, PlayerPrefs.GetInt(OldUserIntroductionState.RewardedGemsKey, -1));
            Assert.True(PlayerPrefs.HasKey(OldUserIntroductionState.ShowOldUserIntroductionKey));
            // The profile left behind still has version 4.
            Assert.Equal(4, JsonUtility.FromJson<ProfileVer3>(PlayerPrefs.GetString("profile")).version);
        }

        /// <summary>
        /// The "SaveVersion" key wins over the profile's own version; the V5 group runs only for
        /// saves below the build's version.
        /// </summary>
        [Theory]
        [InlineData(-1, true)]
        [InlineData(5, false)]
        public void OnlySavesBelowTheBuildVersionAreMigrated(int saveVersion, bool migrated)
        {
            // Row -1 writes no key, so the profile's version 4 leads to migration. Row 5 marks the
            // save as current, so the 10000 coins survive and no intro opens. Either way
            // SaveVersion ends at 5.
            var folder = WriteVersion4Save(10000, 50, 5, true, saveVersion);
            var game = GameRun.Start(folder);
            Assert.Equal(migrated, PlayerPrefs.HasKey(OldUserIntroductionState.ShowOldUserIntroductionKey));
            Assert.Equal(migrated, game.CurrentState is OldUserIntroductionState);
            Assert.Equal(migrated ? 0 : 10000, game.player.totalCoins);
            Assert.Equal(5, PlayerPrefs.GetInt("SaveVersion", -1));
        }
    }
}
