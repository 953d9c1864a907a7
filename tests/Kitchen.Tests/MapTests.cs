/*
 * Tests the map screen and its popups, often across a quit and a restart on the same save folder.
 * Energy is covered through its countdown, regeneration, catch-up while the game was closed and
 * the gem refill. The tests also cover claiming or declining a level-up, unlocking and moving
 * between regions, cooking a mega recipe and viewing a recipe, rating rewards and when a rating
 * prompt is queued, and sound settings that persist. Helpers edit the saved profile JSON in
 * PlayerPrefs between runs, read the toast text, and capture console output, where opened links
 * are printed as OpenURL lines.
 */
using System;
using System.IO;
using System.Linq;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Unity.Logging;
using LorviRa.Presentation.Shop.Resource;
using Newtonsoft.Json.Linq;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

using static Kitchen.Tests.GameRun;

namespace Kitchen.Tests
{
    public class MapTests
    {
        /// <summary>Quits, then starts again on the same save and lets the map open.</summary>
        private static Game Restart(string folder)
        {
            // The running game is quit first so that Start is a new launch that loads the saved
            // data; the one-second wait lets the map open.
            Host.ApplicationQuit();
            Game game = GameRun.Start(folder);
            GameRun.Wait(1f);
            return game;
        }

        /// <summary>Edits the quit game's saved profile: its energy, last regenerated that many seconds ago.</summary>
        private static void SaveEnergy(int energy, int secondsAgo)
        {
            // The profile is a JSON string under "profile". It is edited after the quit, so the
            // next start reads the edited values and the quitting game does not overwrite them.
            var profile = JObject.Parse(PlayerPrefs.GetString("profile"));
            profile["energy"] = energy;
            // The regenerate time is kept as a string of Unix seconds, so subtracting secondsAgo
            // moves the last regeneration into the past.
            profile["lastEnergyRegenerateTime"] = (KitchenManagerUtility.DateTimeToUnixTime(DateTime.UtcNow) - secondsAgo).ToString();
            PlayerPrefs.SetString("profile", profile.ToString(Newtonsoft.Json.Formatting.None));
        }

        private static double SecondsSinceLastEnergy(Game game)
        {
            // Parses the same string form that SaveEnergy writes, giving the seconds since the
            // last regeneration.
            return KitchenManagerUtility.DateTimeToUnixTime(DateTime.UtcNow) - double.Parse(game.player.lastEnergyTime);
        }

        private static string Toast()
        {
            return ((UnityInGameMessageLogger)ServiceLocator.Find<InGameMessageLogger>()).messageLabel.text;
        }

        private static string Printed(Action action)
        {
            // Console.Out is swapped only for the action and is put back in finally, even if the
            // action throws.
            var old = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return output.ToString();
        }

        [Fact]
        public void AtZeroEnergyTheMapCountsDownRegeneratesAndRefillsForTenGems()
        {
            var folder = GameRun.NewDataFolder();
            StartOnTheMap(folder);
            Type("console consume energy 10");
            Host.ApplicationQuit();
            // By the catch-up cases below, one period is 900 s and gives 3 energy. At 880 s ago,
            // 20 s remain, so the timer reads under half a minute (0:0 to 0:29).
            SaveEnergy(0, 880);
            Game game = Restart(folder);

            var map = Assert.IsType<State_Map>(game.CurrentState);
            Assert.Equal("0/10", map.energyLabel.target.text);
            Assert.True(map.energyTimerObject.activeSelf);
            Assert.Matches(@"^0:[12]?\d$", map.energyTimerLabel.target.text);
            // Twenty seconds complete the period, so energy goes from 0 to 3 and the test expects
            // the countdown to be hidden at 3/10.
            GameRun.Wait(20f);
            Assert.Equal(3, game.player.energy);
            Assert.Equal("3/10", map.energyLabel.target.text);
            Assert.False(map.energyTimerObject.activeSelf);

            // Too few gems: the gem shop opens and nothing is refilled.
            Type("console consume energy 3", "tap State_Map OnClickEnergyBar", "tap Popup_Warning OnEnergyRefillButtonClick",
                "tap Popup_Warning OnPurchaseButtonClick");
            Assert.IsType<Popup_Resources>(game.CurrentPopup);
            Assert.Equal(0, game.player.energy);

            // With 12 gems the refill goes through: energy returns to the full 10 and 2 gems
            // remain, so the refill costs 10 gems.
            Type("tap Popup_Resources Back", "console Game SetGem 12", "tap Popup_Warning OnPurchaseButtonClick", "wait 3");
            Assert.Null(game.CurrentPopup);
            Assert.Equal(10, game.player.energy);
            Assert.Equal(2, game.player.totalGems);
            Assert.Equal("10/10", map.energyLabel.target.text);
        }

        [Theory]
        [InlineData(0, 2000, 6, 200)] // two whole periods, and 200 s count toward the next
        [InlineData(8, 5000, 10, 0)] // stops at the cap; the clock restarts from now
        public void EnergyCatchesUpTheWholePeriodsPassedWhileTheGameWasClosed(int energy, int secondsAgo, int expected, int carried)
        {
            var folder = GameRun.NewDataFolder();
            StartOnTheMap(folder);
            Host.ApplicationQuit();
            SaveEnergy(energy, secondsAgo);
            Game game = Restart(folder);

            Assert.Equal(expected, game.player.energy);
            // Worked case: 2000 s with a 900 s period gives 2 whole periods, which raises 0 to 6,
            // and the remaining 200 s count toward the next one. The range allows for the seconds
            // the restart itself takes. When the cap stops the gain, as with 8 plus five periods,
            // the last regeneration time is set to now and the carry is 0.
            Assert.InRange(SecondsSinceLastEnergy(game), carried - 1, carried + 10);
            Assert.Equal(expected + "/10", Assert.IsType<State_Map>(game.CurrentState).energyLabel.target.text);
        }

        [Fact]
        public void ClaimingALevelUpGrantsItsRewardsAndCarriesTheSurplusXp()
        {
            var folder = GameRun.NewDataFolder();
            StartOnTheMap(folder);
            // 60 xp is 10 above level 1's maximum of 50, which the next test shows. The popup is
            // expected on the restart, not at the moment the xp is added.
            Type("console more xp 60");
            Game game = Restart(folder);

            var popup = Assert.IsType<Popup_Levelup>(game.CurrentPopup);
            Assert.Equal("1", popup.amountText.target.text);
            // Claim_OnClickk is the method name as it stands; the claim raises the level to 2,
            // keeps 10 xp, and grants 50 coins and 1 gem.
            Type("tap Popup_Levelup Claim_OnClickk", "wait 3");
            Assert.Equal(2, game.player.level);
            Assert.Equal(10, game.player.totalXp);
            Assert.Equal(50, game.player.totalCoins);
            Assert.Equal(1, game.player.totalGems);
            var map = Assert.IsType<State_Map>(game.CurrentState);
            Assert.Equal("50", map.coinLabel.target.text);
            Assert.Equal("2", map.userLevelLabel.target.text);
        }

        [Theory]
        [InlineData(49, false)]
        [InlineData(50, true)]
        public void ALevelUpIsOfferedAtTheLevelsMaxXpAndDecliningItGrantsNothing(int xp, bool offered)
        {
            var folder = GameRun.NewDataFolder();
            StartOnTheMap(folder);
            Type("console more xp " + xp);
            Game game = Restart(folder);

            // 49 xp is one short of the maximum and no popup appears; at 50 the popup appears, and
            // Back declines it, which leaves level, xp and coins unchanged.
            Assert.Equal(offered, game.CurrentPopup is Popup_Levelup);
            if (offered)
                game.CurrentPopup.Back();
            GameRun.Wait(3f);
            Assert.Null(game.CurrentPopup);
            Assert.Equal(1, game.player.level);
            Assert.Equal(xp, game.player.totalXp);
            Assert.Equal(0, game.player.totalCoins);
        }

        [Fact]
        public void WinningTheLastLevelUnlocksTheNextRegionAndOnlyUnlockedRegionsOpen()
        {
            var folder = GameRun.NewDataFolder();
            Game game = StartOnTheMap(folder);
            var map = Assert.IsType<State_Map>(game.CurrentState);

            // A locked region only says so.
            Type("tap NavigationBar Toggle", "tap NavigationChoice(Clone)#2 TryOpen", "wait 3");
            // Tapping a locked region only shows the localized message 112102 as a toast; the
            // state and region stay the same.
            Assert.Equal(LocalizationService.Get(112102), Toast());
            Assert.Same(map, game.CurrentState);
            Assert.Equal("Downtown", KitchenManager.region.displayName_en);

            Type("console levels unlock");
            // Once all levels are unlocked, finishing the level with index 5 as a win unlocks
            // Harbor without playing it.
            KitchenManager.InitializeLevel(KitchenManager.GetAllLevelsData().Single(l => l.levelRef.levelIndex == 5));
            KitchenManager.LevelFinished(true);
            Assert.True(game.player.regions.Single(r => r.regionRef.displayName_en == "Harbor").isUnlocked);

            // The newest unlocked region opens after a restart; previous goes back, the bar forward.
            game = Restart(folder);
            Assert.Equal("Harbor", KitchenManager.region.displayName_en);
            Type("tap Neighborhood GoToPreviousRegion", "wait 3");
            Assert.Equal("Downtown", KitchenManager.region.displayName_en);
            Type("tap NavigationBar Toggle", "tap NavigationChoice(Clone)#2 TryOpen", "wait 3");
            map = Assert.IsType<State_Map>(game.CurrentState);
            Assert.Equal("Harbor", KitchenManager.region.displayName_en);
            var pins = map.mapPresenter.levelItemsContent.GetComponentsInChildren<SelectLevelItem>();
            // Harbor's three pins come in id order 201 to 203, and only the first of them is
            // unlocked.
            Assert.Equal(new[] { 201, 202, 203 }, pins.Select(p => p.data.levelRef.id));
            Assert.Equal(new[] { true, false, false }, pins.Select(p => p.data.isUnlocked));

            // Back asks before quitting.
            Type("tap State_Map Back");
            Assert.IsType<Popup_Confirmation>(game.CurrentPopup);
            // Choosing option 1 in the confirmation sets Host.QuitRequested; Back alone only opens
            // the confirmation.
            Type("tap Popup_Confirmation OnClick 1");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void CookingAnUnlockedMegaRecipeConsumesItsMegaIngredientsAndMarksItCooked()
        {
            var folder = GameRun.NewDataFolder();
            Game game = StartOnTheMap(folder);
            var recipe = Resources.Load<MegaRecipeConfig>("GameObjects/MegaRecipes/RoyalFries");
            // The first required mega ingredient is sea salt, which is counted before and after
            // cooking.
            var salt = recipe.requiredMegaIngredients[0].megaIngredient;

            // Still locked: it only says so.
            Type("tap State_Map OnClickBook", "tap CuisineItem(Clone) OnClick", "tap MegaRecipeItem(Clone) OnClick",
                "tap MegaRecipeDetails OnCookButtonClick");
            // While the recipe is locked, the cook button only shows the localized message 111202
            // as a toast.
            Assert.Equal(LocalizationService.Get(111202), Toast());
            Type("tap Popup_CookingBook OnClose", "tap LevelPin(Clone) OnClick", "tap Popup_LevelStartPage OnStartLevel", "wait 5");
            Type(ServeFries);
            Type("wait 4");
            Type("tap Popup_WinLose OnCloseButton", "wait 4");
            Assert.True(KitchenManager.GetMegaRecipeData(recipe).isUnlocked);
            // Winning the first level unlocks the recipe and grants 2 of the first ingredient,
            // which is enough to cook it in the next step.
            Assert.Equal(2, salt.OwnedAmount());

            Type("tap State_Map OnClickBook", "tap CuisineItem(Clone) OnClick", "tap MegaRecipeItem(Clone) OnClick",
                "tap MegaRecipeDetails OnCookButtonClick", "wait 5");
            // Cooking takes all required mega ingredients down to 0 and marks the details as
            // "Cooked".
            Assert.All(recipe.requiredMegaIngredients, r => Assert.Equal(0, r.megaIngredient.OwnedAmount()));
            var details = game.CurrentPopup.GetComponentInChildren<MegaRecipeDetails>();
            Assert.Contains(details.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "Cooked");

            // Fries, now seen, lists its two steps by number: potato in the pan, then fried potato served.
            Type("tap Popup_CookingBook OnBackFromRecipeDetails", "tap RecipeItem(Clone) OnClick", "tap RecipeDetails OnShowRecipeButtonClick");
            var fries = Resources.Load<RecipeConfig>("GameObjects/Downtown/Recipes/Fries");
            var steps = Assert.IsType<Popup_ShowRecipe>(game.CurrentPopup).content.GetComponentsInChildren<OperationPresenter>();
            Assert.Equal(new[] { "1", "2" }, steps.Select(s => s.operationStepNumberLabel.target.text));
            // Each shown step must use the same input image, convertor icon and output image as
            // the recipe's operation at that position, in the same order.
            Assert.Equal(fries.operations.Select(o => (o.inputs.Single().image, o.convertor.icon, o.output.image)),
                steps.Select(s => (s.inputContent.GetComponentInChildren<OperationInputIcon>().GetComponent<UnityEngine.UI.Image>().sprite, s.convertorImage.sprite, s.outputItem.sprite)));
            Type("tap Popup_ShowRecipe ClosePopup");
            Assert.IsType<Popup_CookingBook>(game.CurrentPopup);

            game = Restart(folder);
            // Both the cooked flag and the spent ingredients are still there after a restart, so
            // they were saved.
            Assert.True(KitchenManager.GetMegaRecipeData(recipe).isCooked);
            Assert.Equal(0, salt.OwnedAmount());
        }

        [Fact]
        public void WithTooFewMegaIngredientsCookingOpensTheShopAndSpendsNothing()
        {
            Game game = StartOnTheMap(GameRun.NewDataFolder());
            var recipe = Resources.Load<MegaRecipeConfig>("GameObjects/MegaRecipes/RoyalFries");
            KitchenManager.GetMegaRecipeData(recipe).isUnlocked = true;
            // The recipe is unlocked and 2 of the first ingredient are granted directly, with no
            // level played; the test expects that to be too few to cook.
            recipe.requiredMegaIngredients[0].megaIngredient.Grant(2);

            Type("tap State_Map OnClickBook", "tap CuisineItem(Clone) OnClick", "tap MegaRecipeItem(Clone) OnClick",
                "tap MegaRecipeDetails OnCookButtonClick");
            Assert.IsType<Popup_Resources>(game.CurrentPopup);
            // The shop opens instead, the 2 ingredients are kept and the recipe is not marked
            // cooked.
            Assert.Equal(2, recipe.requiredMegaIngredients[0].megaIngredient.OwnedAmount());
            Assert.False(KitchenManager.GetMegaRecipeData(recipe).isCooked);
        }

        [Theory]
        [InlineData(2, 3, false)]
        [InlineData(5, 10, true)]
        public void RatingGrantsGemsByScoreAndAHighScoreAsksTheStore(int stars, int gems, bool storeAsked)
        {
            Game game = StartOnTheMap(GameRun.NewDataFolder());
            Type("tap State_Map OnClickSettings", "tap Popup_Settings OnRateUsButtonClick", "tap Popup_RateUs OnClickStars " + stars);
            // The store request shows up only as an OpenURL line printed during submit, so only
            // that tap is captured.
            string printed = Printed(() => Type("tap Popup_RateUs OnClickSubmit"));

            Assert.Equal(gems, game.player.totalGems);
            // Two stars give 3 gems and no store request; five stars give 10 gems and open the
            // store page for this app's identifier.
            Assert.Equal(storeAsked, printed.Contains("OpenURL: bazaar://details?id=" + Application.identifier));
            Assert.True(game.rateUsManager.IsGameRated());
            // Once rated, the game counts as rated and the settings popup hides its rate button.
            Assert.False(game.GetPopupInstance<Popup_Settings>().rateUsButton.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(0, LevelConfig.Type.Normal, true, false)]
        [InlineData(0, LevelConfig.Type.VIP, false, true)]
        [InlineData(1, LevelConfig.Type.Normal, true, true)]
        [InlineData(1, LevelConfig.Type.Normal, false, false)]
        [InlineData(2, LevelConfig.Type.Normal, true, false)]
        [InlineData(0, null, false, false)] // a level-up before any "later"
        [InlineData(1, null, false, true)] // a level-up after one "later"
        public void RateUsIsQueuedAfterVipOrWonStagesAndLevelUpsByTheLatersSoFar(int laters, LevelConfig.Type? stage, bool won, bool queued)
        {
            var folder = GameRun.NewDataFolder();
            StartOnTheMap(folder);
            // The later count is written before the restart so the new run reads it at start. The
            // cases show the rules: a won normal stage queues the prompt only after one later, a
            // VIP stage queues it at zero laters even when lost, and a level-up queues it after
            // one later.
            PlayerPrefs.SetInt("RateUsLaterNumber", laters);
            Game game = Restart(folder);

            GameEvent evt = stage.HasValue ? new StageFinishEvent(1, 101, 0, stage.Value, won) : new UserLevelUpEvent(2);
            ServiceLocator.Find<EventManager>().Propagate(evt, this);
            Assert.Equal(queued, ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.RateUsNotification));
            // No stage was really played: the next map must not animate one.
            KitchenManagerUtility.lastWonStageIndex = -1;
        }

        [Fact]
        public void SoundSettingsAreKeptAfterARestartAndTheLinksOpen()
        {
            var folder = GameRun.NewDataFolder();
            StartOnTheMap(folder);
            // Music and effects are both switched off before the restart, to check that the
            // setting persists.
            Type("tap State_Map OnClickSettings", "tap Popup_Settings OnMusicButtonClick", "tap Popup_Settings OnSfxButtonClick");
            // Each link button prints an OpenURL line, and the captured output is checked for the
            // channel, the page and the support mail address.
            string printed = Printed(() => Type("tap Popup_Settings OnTelegramButtonClick", "tap Popup_Settings OnInstagramButtonClick",
                "tap Popup_Settings OnSupportButtonClick"));
            Assert.Contains("OpenURL: https://t.me/ExampleGameChannel", printed);
            Assert.Contains("OpenURL: https://www.instagram.com/examplegamepage/", printed);
            Assert.Contains("OpenURL: mailto:support@studio.example?subject=", printed);

            Game game = Restart(folder);
            var sound = ServiceLocator.Find<GameSoundService>();
            Assert.True(sound.IsMusicMuted());
            Assert.True(sound.IsSFXMuted());
            Type("tap State_Map OnClickSettings");
            var settings = Assert.IsType<Popup_Settings>(game.CurrentPopup);
            // Assert.Same checks that the button shows the exact off sprite that the popup holds,
            // not just a sprite that looks the same.
            Assert.Same(settings.musicOffIcon, settings.musicButtonIcon.sprite);
            Assert.Same(settings.sfxOffIcon, settings.sfxButtonIcon.sprite);

            // One more tap turns music back on, and the button switches to the on sprite.
            Type("tap Popup_Settings OnMusicButtonClick");
            Assert.False(sound.IsMusicMuted());
            Assert.Same(settings.musicOnIcon, settings.musicButtonIcon.sprite);
        }
    }
}
