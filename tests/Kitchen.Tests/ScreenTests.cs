/*
 * Checks how screens stack: one current state, popups opened over it, and Back (the Escape key or
 * a popup's own Back) closing the top popup before anything else. The map test sets the tutorial
 * status before starting so that the game opens on the map, then uses the settings popup and a
 * locked level pin. The other test opens states and popups directly on a started game. Short
 * GameRun.Wait calls after each close give Unity time to destroy the closed object, so it then
 * compares equal to null.
 */
using System.Linq;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Unity.Logging;
using LorviRa.Presentation;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Commands = TelreTro.Console.Commands;

namespace Kitchen.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void TheMapOpensAsAStateAndAPopupOverItClosesOnBack()
        {
            var folder = GameRun.NewDataFolder();
            GameRun.Reset(folder);
            // Setting tutorialStatus 4 before the start makes the game open on State_Map.
            PlayerPrefs.SetInt("tutorialStatus", 4);
            var game = GameRun.Start(folder);
            var map = Assert.IsType<State_Map>(game.CurrentState);
            GameRun.Wait(1f);
            // Energy shows as full, 10 of 10, one second after the start.
            Assert.Equal("10/10", map.energyLabel.target.text);

            Commands.Run("Game", "OpenSetting", new string[0]);
            var settings = Assert.IsType<Popup_Settings>(game.CurrentPopup);
            settings.Back();
            GameRun.Wait(0.1f);
            Assert.True(settings == null);
            Assert.Null(game.CurrentPopup);
            Assert.Same(map, game.CurrentState);

            // A locked level's pin only shows a message.
            var locked = map.GetComponentsInChildren<SelectLevelItem>().First(pin => !pin.data.isUnlocked);
            locked.OnClick();
            var toast = (UnityInGameMessageLogger)ServiceLocator.Find<InGameMessageLogger>();
            // The pin shows its localized text as a toast without opening a popup, and the toast
            // hides within 3.5 seconds.
            Assert.Equal(LocalizationService.Get(111306), toast.messageLabel.text);
            Assert.True(toast.messageLabel.gameObject.activeSelf);
            Assert.Null(game.CurrentPopup);
            GameRun.Wait(3.5f);
            Assert.False(toast.messageLabel.gameObject.activeSelf);
        }

        [Fact]
        public void BackClosesTheTopPopupFirstAndANewStateReplacesTheOldOne()
        {
            var game = GameRun.Start();
            // OpenState and OpenPopup return the opened instance. The confirmation, opened last,
            // is on top with the higher canvas sorting order.
            var loading = game.OpenState<LoadingState>();
            var closedNotes = 0;
            bool? answer = null;
            var note = game.OpenPopup<Popup_Notification>().Setup("note", () => closedNotes++);
            var confirm = game.OpenPopup<Popup_Confirmation>().Setup("sure?", r => answer = r);
            Assert.Same(loading, game.CurrentState);
            Assert.Same(confirm, game.CurrentPopup);
            Assert.Same(note, game.GetPopupInstance<Popup_Notification>());
            Assert.True(confirm.GetComponent<Canvas>().sortingOrder > note.GetComponent<Canvas>().sortingOrder);

            // The device back button goes to the top popup's own Back.
            Host.PressKey(KeyCode.Escape);
            GameRun.Wait(0.1f);
            // Back on the confirmation answers false and destroys it, which leaves the
            // notification current.
            Assert.False(answer);
            Assert.True(confirm == null);
            Assert.Same(note, game.CurrentPopup);

            Host.PressKey(KeyCode.Escape);
            GameRun.Wait(0.1f);
            // The notification's close callback ran exactly once.
            Assert.Equal(1, closedNotes);
            Assert.Null(game.CurrentPopup);
            Assert.Null(game.GetPopupInstance<Popup_Notification>());

            // With no popup, Back reaches the state, and the loading screen ignores it.
            Host.PressKey(KeyCode.Escape);
            GameRun.Wait(0.1f);
            Assert.Same(loading, game.CurrentState);

            // Opening a new state destroys the loading state, but the two popups stay open. A
            // single ClosePopup(true) call then leaves no popup.
            game.OpenPopup<Popup_Notification>();
            game.OpenPopup<Popup_Notification>();
            var intro = game.OpenState<OldUserIntroductionState>();
            GameRun.Wait(0.1f);
            Assert.True(loading == null);
            Assert.Same(intro, game.CurrentState);
            Assert.NotNull(game.CurrentPopup);
            game.ClosePopup(true);
            Assert.Null(game.CurrentPopup);
        }
    }
}
