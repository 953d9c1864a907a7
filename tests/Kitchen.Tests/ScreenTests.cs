using LorviRa.Presentation;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void BackClosesTheTopPopupFirstAndANewStateReplacesTheOldOne()
        {
            var game = GameRun.Start();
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
            Assert.False(answer);
            Assert.True(confirm == null);
            Assert.Same(note, game.CurrentPopup);

            Host.PressKey(KeyCode.Escape);
            GameRun.Wait(0.1f);
            Assert.Equal(1, closedNotes);
            Assert.Null(game.CurrentPopup);
            Assert.Null(game.GetPopupInstance<Popup_Notification>());

            // With no popup, Back reaches the state, and the loading screen ignores it.
            Host.PressKey(KeyCode.Escape);
            GameRun.Wait(0.1f);
            Assert.Same(loading, game.CurrentState);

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
