/*
 * Checks the in-stage hint system. It covers where the hint sign ends up after idle waits, how a
 * hint restarted mid-step behaves, and which hint HintDeterminer picks for a customer at each
 * point of making a burger. Input goes through the Type commands imported statically from GameRun,
 * and GoToSequence comes from TutorialTests.
 */
using System.Linq;
using LorviRa.Game.Gameplay.HintSystem;
using TelreTro;
using UnityEngine;
using Xunit;
using static Kitchen.Tests.GameRun;
using static Kitchen.Tests.TutorialTests;

namespace Kitchen.Tests
{
    public class HintTests
    {
        [Fact]
        public void AHintRestartedWithItsCategoryOpenSkipsNoStepWhenTheCategoryIsTappedAgain()
        {
            Game game = GameRun.Start();
            // Sequence 4 is past the tutorial. The pause and exit lead back to the map so that the
            // third level pin can be opened.
            Type("console tutorial resetSequence 4", "console levels unlock", "tap State_InGame OnClickPause", "tap Popup_Pause OnExitButtonClick",
                "wait 3", "tap LevelPin(Clone)#3 OnClick", "tap Popup_LevelStartPage OnStartLevel", "wait 5");
            var level = Assert.IsType<State_InGame>(game.CurrentState);
            Transform sign = level.dynamicHintPresenter.hintSign.transform;
            // A patty grilled, then the potato hint comes with the vegetables open.
            Type("tap Meat OnSelect 0", "drag Food(Clone) Grill", "tap Choice(Clone) OnClick", "wait 5", "tap Vegetables OnSelect 0", "wait 6");
            // The patty served restarts the hint, whose open step is met at once.
            Type("drag Food(Clone)#1 Serve", "tap Vegetables OnSelect 0", "wait 0.5");

            // The potato is still not in the pan, so its drag hint still shows.
            Assert.NotEqual(2000f, sign.position.x);
        }

        [Theory]
        [InlineData(4, true)]   // past the tutorial: idling shows the hint
        [InlineData(1, false)]  // in tutorial level 1 the open step holds the hint back
        public void IdlingInAHintedStagePointsAtTheNextThingToDo(int sequence, bool hinted)
        {
            Game game = GameRun.Start();
            Type("console tutorial resetSequence " + sequence, "wait 5");
            var level = Assert.IsType<State_InGame>(game.CurrentState);
            Transform sign = level.dynamicHintPresenter.hintSign.transform;
            // Five seconds into the stage the sign still sits at its no-hint position.
            Assert.Equal(2000f, sign.position.x);

            // Eleven seconds in total; in sequence 1 the tutorial's open step keeps the sign where
            // it was.
            Type("wait 6");

            // A shown hint puts the sign exactly on the slot of the stage's first visible
            // ingredient category.
            Vector3 vegetables = level.GetCategorySlot(KitchenManager.level.levelRef.visibleIngredients[0]).transform.position;
            Assert.Equal(hinted, sign.position == vegetables);
        }

        [Theory]
        [InlineData(0, "Put RawPatty in BBQ")]
        [InlineData(2, "Activate BBQ")]
        [InlineData(4, "Put GrilledPatty in Serve")]
        [InlineData(9, "Server Burger")]
        public void TheHintWithTheHighestPriorityIsChosen(int actions, string expected)
        {
            Game game = GameRun.Start();
            GoToSequence(2);
            Type("wait 5");
            string[] burger =
            {
                "tap Meat OnSelect 0", "drag Food(Clone) Grill", "tap Choice(Clone) OnClick", "wait 5",
                "tap Kitchen(Clone) OnCloseCategoryConsole", "drag Food(Clone) Serve", "tap Bakery OnSelect 0", "drag Food(Clone) Serve",
                "tap Kitchen(Clone) OnCloseCategoryConsole"
            };
            // Take replays only the first actions steps of the burger, so 0 is an untouched order
            // and 9 is the whole burger served.
            Type(burger.Take(actions).ToArray());
            var level = Assert.IsType<State_InGame>(game.CurrentState);

            // The determiner is called directly on the single active customer and the stage's
            // converters, not read from the presenter.
            Hint hint = new HintDeterminer().Determine(level.customerController.ActiveCustomers().Single(), level.Converters());

            Assert.Equal(expected, hint.ToString());
        }
    }
}
