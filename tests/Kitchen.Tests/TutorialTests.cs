/*
 * Plays the tutorial through GameRun.Type script commands and checks which step popup is shown, by
 * id. Each check is made after a scripted tap, drag or wait. GoToSequence jumps to a later
 * tutorial sequence with a console command and then leaves the level through the pause popup.
 * ShownStep turns "no popup" into 0, so each assert can tell a shown step from the gaps between
 * steps. The tests cover the full first tutorial level, which steps advance on a background tap,
 * and the one-time burnt-food tip.
 */
using System;
using System.Linq;
using System.Reflection;
using LorviRa.UserTutorial;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Kitchen.Tests.GameRun;

namespace Kitchen.Tests
{
    public class TutorialTests
    {
        /// <summary>Leaves tutorial level 1 with the tutorial at that sequence: the map, or the sequence's level.</summary>
        internal static void GoToSequence(int sequence)
        {
            // The sequence is reset while still in the level; exiting through pause makes the game
            // land where that sequence belongs, and the 3 s wait covers the transition.
            Type("console tutorial resetSequence " + sequence, "tap State_InGame OnClickPause", "tap Popup_Pause OnExitButtonClick", "wait 3");
        }

        private static int ShownStep(Game game)
        {
            var popup = game.GetPopupInstance<Popup_Tutorial>();
            // 0 stands for no tutorial popup open, as between steps.
            return popup == null ? 0 : popup.data.id;
        }

        [Fact]
        public void ANewSaveIsGuidedThroughTutorialLevel1AndWinningItOpensTutorialLevel2()
        {
            Game game = GameRun.Start();
            Type("wait 5");
            var level = Assert.IsType<State_InGame>(game.CurrentState);
            var popup = game.GetPopupInstance<Popup_Tutorial>();
            Assert.Equal("A customer wants fries! Tap the vegetable box.", popup.text.target.text);
            // The first step highlights the category slot of the level's first visible ingredient.
            Assert.NotNull(level.GetCategorySlot(KitchenManager.level.levelRef.visibleIngredients[0]).GetComponent<ElementHighlighter>());
            FoodOrder order = level.customerController.ActiveCustomers().Single().Order();
            float patience = order.RemaingTime();
            Type("wait 2");
            // While the step is shown, the order's patience does not drop over 2 s.
            Assert.Equal(patience, order.RemaingTime());

            Type("tap Vegetables OnSelect 0");
            Assert.Equal(1012101, ShownStep(game));
            Type("drag Food(Clone) Pan");
            Assert.Equal(1012102, ShownStep(game));
            Type("tap Choice(Clone) OnClick");
            // After the choice no step is shown until cooking finishes; the 4 s wait then brings
            // up 1012103.
            Assert.Equal(0, ShownStep(game));
            Type("wait 4");
            Assert.Equal(1012103, ShownStep(game));
            Type("tap Kitchen(Clone) OnCloseCategoryConsole", "drag Food(Clone) Serve");
            Assert.Equal(1012104, ShownStep(game));
            Type("drag Food(Clone) OrderSlot(Clone)", "wait 4");

            // Serving the order completes sequence 1 and marks every sequence-1 tutorial as used.
            Assert.Equal(2, game.TutorialSequenceNumber);
            Assert.True(Tutorial.All.Where(t => t.sequenceNumber == 1).All(t => t.IsUsed));
            Type("tap Popup_WinLose OnCloseButton", "wait 3");
            Assert.IsType<State_InGame>(game.CurrentState);
            Assert.Equal(2, KitchenManager.level.levelRef.levelIndex);
        }

        [Fact]
        public void ATapOnThePopupMovesOnOnlyAStepThatAsksForItAndTheKitchenCannotBePausedMeanwhile()
        {
            Game game = GameRun.Start();
            Type("wait 5", "tap Popup_Tutorial OnClickBackground");
            // A background tap leaves step 1012100 in place, since this step does not ask for a
            // tap.
            Assert.Equal(1012100, ShownStep(game));
            game.CurrentState.Back();
            // Back during a tutorial step must not open the pause popup.
            Assert.Null(game.GetPopupInstance<Popup_Pause>());

            game = GameRun.Start();
            GoToSequence(3);
            Assert.Equal(3, KitchenManager.level.levelRef.levelIndex);
            Assert.Equal(1012300, ShownStep(game));
            // The visible next label marks a step that advances on tap; the tap closes it and
            // marks 1012300 as used.
            Assert.True(game.GetPopupInstance<Popup_Tutorial>().nextLabel.activeSelf);
            Type("tap Popup_Tutorial OnClickBackground");
            Assert.Equal(0, ShownStep(game));
            Assert.True(Tutorial.All.Single(t => t.id == 1012300).IsUsed);
        }

        [Fact]
        public void TheBurnTipShowsOnTheFirstBurntFoodOnlyAndItsTapsThrowTheFoodAway()
        {
            Game game = GameRun.Start();
            GoToSequence(4);
            Type("tap LevelPin(Clone) OnClick", "console add condition 1", "tap Popup_LevelStartPage OnStartLevel", "wait 5",
                "tap Vegetables OnSelect 0", "drag Food(Clone) Pan", "tap Choice(Clone) OnClick", "tap Kitchen(Clone) OnCloseCategoryConsole", "wait 12");
            var level = Assert.IsType<State_InGame>(game.CurrentState);
            var tip = game.GetPopupInstance<Popup_TutorialSuite>();
            Assert.Equal(1, level.stateController.totalBurns.Value());
            float elapsed = level.stateController.elapsedTime.Value();
            Type("wait 1");
            // Elapsed time is frozen while the tip is open.
            Assert.Equal(elapsed, level.stateController.elapsedTime.Value());

            FoodPresenter burnt = UnityEngine.Object.FindObjectsOfType<FoodPresenter>().Single(f => f.IsBurnt);
            burnt.GetComponent<Button>().onClick.Invoke();
            // Tapping the burnt food turns the tip to its second page, which points to the trash
            // shelf.
            Assert.True(tip.pages[1].gameObject.activeSelf);
            FoodShelfPresenter trash = UnityEngine.Object.FindObjectsOfType<FoodShelfPresenter>().Single(s => s.isTrash);
            trash.GetComponent<Button>().onClick.Invoke();
            Type("wait 1");
            Assert.Null(game.GetPopupInstance<Popup_TutorialSuite>());
            Assert.True(ServiceLocator.Find<FoodBurnTutorialManager>().IsShown);
            // Unity's == null is true once the burnt food's object is destroyed.
            Assert.True(burnt == null);
            Assert.True(level.stateController.elapsedTime.Value() > elapsed);

            Type("tap Vegetables OnSelect 0", "drag Food(Clone) Pan", "tap Choice(Clone) OnClick", "wait 12");
            Assert.Equal(2, level.stateController.totalBurns.Value());
            // A second burn shows no tip, because the manager already records it as shown.
            Assert.Null(game.GetPopupInstance<Popup_TutorialSuite>());
        }
    }
}
