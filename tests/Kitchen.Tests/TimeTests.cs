/*
 * Drives the running game through the GameRun harness to check its time system. One test checks
 * that the splash hands over on the real-time UnityClock. One checks that a level's timers stop
 * while the pause or recipe popup is open. One checks that pausing a parent channel stops its
 * descendants and raises state-change events. The last two cover a GameTimer that restarts itself
 * from its callback, and UnityClock cancelling callbacks by owner and restarting a rescheduled
 * one. Counter and Listener are test doubles registered with the TimeManager and EventManager to
 * observe elapsed time and channel events.
 */
using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Foundation.Unity;
using LorviRa.Game;
using LorviRa.Presentation.LevelStartPresentation;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class TimeTests
    {
        /// <summary>
        /// Sums every dt it is given, so total is the seconds its channel ran unpaused; for
        /// example, 1 s running plus 0.5 s more gives about 1.5.
        /// </summary>
        private class Counter : Updatable
        {
            public float total;

            public void UpdateTime(float dt)
            {
                total += dt;
            }
        }

        private class Listener : EventListener
        {
            /// <summary>
            /// Keeps only channel state changes, in arrival order, so tests can take the single,
            /// first or last event for a channel.
            /// </summary>
            public readonly List<TimeChannelStateChangedEvent> events = new List<TimeChannelStateChangedEvent>();

            public void OnEvent(GameEvent evt, object sender)
            {
                if (evt is TimeChannelStateChangedEvent changed)
                    events.Add(changed);
            }
        }

        [Fact]
        public void SplashHandsOverToTheGameSceneAfterThreeSecondsOfUnityClock()
        {
            GameRun.Reset(GameRun.NewDataFolder());
            Scenes.CreateBoot();
            // The splash's start chain runs on its first frame and schedules the hand-over.
            Host.Step(Scenes.Frame);
            Host.Step(Scenes.Frame);
            Assert.NotNull(Object.FindObjectOfType<SplashScreen>());
            // UnityClock runs on real time: a stopped game clock does not hold the splash back.
            Time.timeScale = 0f;
            // 2.8 s is short of the three-second hand-over, so no Game exists yet; the next 0.4 s
            // brings the total to 3.2 s, past it.
            GameRun.Wait(2.8f);
            Assert.Null(Object.FindObjectOfType<Game>());
            GameRun.Wait(0.4f);
            Assert.NotNull(Object.FindObjectOfType<Game>());
            Assert.Null(Object.FindObjectOfType<SplashScreen>());
        }

        [Fact]
        public void ALevelsTimersRunOnTheirChannelsAndThePausePopupStopsThemUntilResumed()
        {
            // Past the tutorial: from the map, level 1's pin, its start page, then the kitchen.
            var folder = GameRun.NewDataFolder();
            GameRun.Reset(folder);
            PlayerPrefs.SetInt("tutorialStatus", 4);
            var game = GameRun.Start(folder);
            GameRun.Wait(1f);
            // The first unlocked pin on the map is the one opened.
            game.CurrentState.GetComponentsInChildren<SelectLevelItem>().First(pin => pin.data.isUnlocked).OnClick();
            game.GetPopupInstance<Popup_LevelStartPage>().OnStartLevel();
            GameRun.Wait(8f);
            var level = Assert.IsType<State_InGame>(game.CurrentState);
            var order = level.customerController.ActiveCustomers().First().Order();
            var elapsed = level.stateController.elapsedTime.Value();
            var patience = order.RemaingTime();
            GameRun.Wait(1f);
            // The 0.9–1.1 range absorbs frame stepping around the waited second: elapsed time
            // rises and the order's patience falls by about one second.
            Assert.InRange(level.stateController.elapsedTime.Value() - elapsed, 0.9f, 1.1f);
            Assert.InRange(patience - order.RemaingTime(), 0.9f, 1.1f);

            // Back from the level opens the pause popup rather than leaving it.
            level.Back();
            var pause = Assert.IsType<Popup_Pause>(game.CurrentPopup);
            elapsed = level.stateController.elapsedTime.Value();
            patience = order.RemaingTime();
            GameRun.Wait(2f);
            // Exact equality: over the 2 paused seconds, neither timer advanced at all.
            Assert.Equal(elapsed, level.stateController.elapsedTime.Value());
            Assert.Equal(patience, order.RemaingTime());
            Assert.True(ServiceLocator.Find<TimeManager>().IsChannelGloballyPaused(State_InGame.secondaryTimeChannel));

            pause.OnResumeButtonClick();
            GameRun.Wait(1f);
            Assert.Null(game.CurrentPopup);
            // elapsed was read when the pause began, so 2 paused seconds plus 1 resumed second
            // should add only about one.
            Assert.InRange(level.stateController.elapsedTime.Value() - elapsed, 0.9f, 1.1f);
            Assert.InRange(patience - order.RemaingTime(), 0.9f, 1.1f);

            // The order's recipe pauses the level too, and closing it resumes it.
            GameRun.Type("tap OrderSlot(Clone) OnDisplayOrder", "wait 5", "tap Popup_ShowRecipe ClosePopup", "wait 1");
            // Still measured from the pause point: 1 s after resuming plus 1 s after the recipe
            // closed gives about 2, and the 5 s with the recipe open must not count.
            Assert.InRange(level.stateController.elapsedTime.Value() - elapsed, 1.8f, 2.2f);
        }

        [Fact]
        public void PausingAParentChannelStopsTheUpdatablesOfTheChannelsUnderIt()
        {
            GameRun.Start();
            var timeManager = ServiceLocator.Find<TimeManager>();
            var listener = new Listener();
            ServiceLocator.Find<EventManager>().Register(listener);
            // Channels of their own, so the running level's pauses do not interfere.
            timeManager.RegisterChannel(new IDedChannel(100));
            // Builds the chain 100 → 101 → 102, with counters on the top and bottom channels.
            timeManager.RegisterChannelToParent(new IDedChannel(101), new IDedChannel(100));
            timeManager.RegisterChannelToParent(new IDedChannel(102), new IDedChannel(101));
            var parent = new Counter();
            var grandchild = new Counter();
            timeManager.RegisterUpdatable(parent, new IDedChannel(100));
            timeManager.RegisterUpdatable(grandchild, new IDedChannel(102));

            timeManager.Pause(new IDedChannel(100));
            GameRun.Wait(1f);
            Assert.Equal(0f, parent.total);
            Assert.Equal(0f, grandchild.total);
            // Channel 102 was never paused itself, yet it reports as globally paused through its
            // ancestor.
            Assert.True(timeManager.IsChannelGloballyPaused(new IDedChannel(102)));
            // Single also asserts that pausing raised exactly one event for channel 100.
            var changed = listener.events.Single(e => e.channel.Equals(new IDedChannel(100)));
            Assert.True(changed.paused);

            timeManager.Resume(new IDedChannel(100));
            GameRun.Wait(1f);
            Assert.InRange(grandchild.total, 0.9f, 1.1f);
            Assert.False(listener.events.Last(e => e.channel.Equals(new IDedChannel(100))).paused);

            // Pausing the middle channel leaves its parent running.
            timeManager.Pause(new IDedChannel(101));
            GameRun.Wait(0.5f);
            // The grandchild keeps its earlier second because its parent 101 is paused.
            Assert.InRange(grandchild.total, 0.9f, 1.1f);
            // The parent's 1 s from before plus the 0.5 s just waited gives about 1.5.
            Assert.InRange(parent.total, 1.4f, 1.6f);
            Assert.False(timeManager.IsChannelGloballyPaused(new IDedChannel(100)));
        }

        [Fact]
        public void AnUpdatableMayUnregisterItselfAndUnknownOnesAreIgnored()
        {
            GameRun.Start();
            var timeManager = ServiceLocator.Find<TimeManager>();
            var fired = 0;
            // GameTimer stops itself before its callback, which starts it again.
            var timer = new GameTimer(new IDedChannel(100));
            timer.SetCallback(() =>
            {
                fired++;
                if (fired < 3) timer.Start(0.2f);
            });
            timer.Start(0.2f);
            // Unregistering a Counter that was never registered must not throw.
            timeManager.UnRegisterUpdatable(new Counter());
            GameRun.Wait(1f);
            // Starts at 0.2 s intervals fire at about 0.2, 0.4 and 0.6 s; the third call does not
            // restart the timer, so the count stays at 3 within the 1 s wait.
            Assert.Equal(3, fired);
            Assert.True(timer.IsStopped());
        }

        [Fact]
        public void UnityClockCancelsByOwnerAndRestartsARescheduledCallback()
        {
            GameRun.Start();
            var clock = ServiceLocator.Find<UnityClock>();
            var calls = new List<string>();
            var owner = new object();
            System.Action a = () => calls.Add("a");
            clock.Schedule(0.5f, a, owner);
            clock.Schedule(0.5f, () => calls.Add("b"), owner);
            clock.Schedule(0.5f, () => calls.Add("c"));
            // Cancels a and b through their shared owner; c was scheduled without one and
            // survives.
            clock.UnSchedule(owner);
            GameRun.Wait(0.3f);
            // Scheduling the same delegate again restarts its delay.
            System.Action d = () => calls.Add("d");
            clock.Schedule(0.5f, d);
            GameRun.Wait(0.3f);
            clock.Schedule(0.5f, d);
            GameRun.Wait(0.3f);
            // Timeline: c is due at 0.5 s and fires; d, first due at 0.8 s, was rescheduled at 0.6
            // s to 1.1 s, so at 0.9 s it has not run.
            Assert.Equal(new[] { "c" }, calls);
            GameRun.Wait(0.3f);
            // At 1.2 s d has run exactly once, so rescheduling replaced its first entry rather
            // than adding another.
            Assert.Equal(new[] { "c", "d" }, calls);
        }
    }
}
