using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Foundation.Unity;
using LorviRa.Game;
using TelreTro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Kitchen.Tests
{
    public class TimeTests
    {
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
            Host.Reset();
            Host.DataFolder = GameRun.NewDataFolder();
            Host.SceneRootsFactory = Scenes.Create;
            Scenes.CreateBoot();
            // The splash's start chain runs on its first frame and schedules the hand-over.
            Host.Step(Scenes.Frame);
            Host.Step(Scenes.Frame);
            Assert.NotNull(Object.FindObjectOfType<SplashScreen>());
            // UnityClock runs on real time: a stopped game clock does not hold the splash back.
            Time.timeScale = 0f;
            GameRun.Wait(2.8f);
            Assert.Null(Object.FindObjectOfType<Game>());
            GameRun.Wait(0.4f);
            Assert.NotNull(Object.FindObjectOfType<Game>());
            Assert.Null(Object.FindObjectOfType<SplashScreen>());
        }

        [Fact]
        public void PausingAParentChannelStopsTheChildChannelsUpdatableUntilResumed()
        {
            GameRun.Start();
            var timeManager = ServiceLocator.Find<TimeManager>();
            var listener = new Listener();
            ServiceLocator.Find<EventManager>().Register(listener);
            var child = new Counter();
            var other = new Counter();
            // Main parents the secondary channel to the general gameplay channel.
            timeManager.RegisterUpdatable(child, State_InGame.secondaryTimeChannel);
            timeManager.RegisterUpdatable(other, new IDedChannel(2));

            timeManager.Pause(new IDedChannel(0));
            GameRun.Wait(1f);
            Assert.Equal(0f, child.total);
            Assert.True(other.total > 0.9f);
            Assert.True(timeManager.IsChannelGloballyPaused(State_InGame.secondaryTimeChannel));
            Assert.False(timeManager.IsChannelGloballyPaused(State_InGame.customerTimeChannel));
            Assert.True(listener.events.Single().paused);

            timeManager.Resume(State_InGame.generalGameplayTimeChannel);
            GameRun.Wait(1f);
            Assert.True(child.total > 0.9f && child.total < 1.1f);
            Assert.False(listener.events.Last().paused);
            Assert.Equal(new IDedChannel(0), listener.events.Last().channel);

            // Pausing the child alone leaves its parent running.
            var parent = new Counter();
            timeManager.RegisterUpdatable(parent, State_InGame.generalGameplayTimeChannel);
            timeManager.Pause(State_InGame.secondaryTimeChannel);
            var before = child.total;
            GameRun.Wait(0.5f);
            Assert.Equal(before, child.total);
            Assert.True(parent.total > 0.4f);
            Assert.False(timeManager.IsChannelGloballyPaused(State_InGame.generalGameplayTimeChannel));
        }

        [Fact]
        public void AnUpdatableMayUnregisterItselfAndUnknownOnesAreIgnored()
        {
            GameRun.Start();
            var timeManager = ServiceLocator.Find<TimeManager>();
            var fired = 0;
            // GameTimer stops itself before its callback, which starts it again.
            var timer = new GameTimer(State_InGame.generalGameplayTimeChannel);
            timer.SetCallback(() =>
            {
                fired++;
                if (fired < 3) timer.Start(0.2f);
            });
            timer.Start(0.2f);
            timeManager.UnRegisterUpdatable(new Counter());
            GameRun.Wait(1f);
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
            clock.UnSchedule(owner);
            GameRun.Wait(0.3f);
            // Scheduling the same delegate again restarts its delay.
            System.Action d = () => calls.Add("d");
            clock.Schedule(0.5f, d);
            GameRun.Wait(0.3f);
            clock.Schedule(0.5f, d);
            GameRun.Wait(0.3f);
            Assert.Equal(new[] { "c" }, calls);
            GameRun.Wait(0.3f);
            Assert.Equal(new[] { "c", "d" }, calls);
        }
    }
}
