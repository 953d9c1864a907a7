/*
 * Checks EventManager propagation. After a boot, the analytics and notification components are
 * registered listeners and react to stage-finish and mega-recipe events. A listener registered
 * twice receives each event only once. Registrations and removals made inside a listener's
 * callback take effect only from the next Propagate call.
 */
using System.Collections.Generic;
using System.Linq;
using LorviRa.Overlay.Analytics;
using UnityEngine;
using Xunit;

namespace Kitchen.Tests
{
    public class EventTests
    {
        /// <summary>
        /// Records every event it receives and then runs a replaceable hook, so a test can change
        /// registrations in the middle of propagation.
        /// </summary>
        private class Listener : EventListener
        {
            public readonly List<GameEvent> received = new List<GameEvent>();
            public System.Action onEvent = () => { };

            public void OnEvent(GameEvent evt, object sender)
            {
                received.Add(evt);
                onEvent();
            }
        }

        private static bool Sent(string name)
        {
            return DevToDev.Analytics.StandInCustomEvents.Any(e => e.Key == name);
        }

        [Fact]
        public void ALevelsEventsReachTheAnalyticsAndNotificationListeners()
        {
            // The recorded list is cleared first so that only events from this run count.
            DevToDev.Analytics.StandInCustomEvents.Clear();
            // A fresh install starts in the first tutorial level.
            GameRun.Start();
            // On a fresh install the boot leads into the first tutorial level, and five seconds
            // are given for it to reach the in-game state.
            GameRun.Wait(5f);
            Assert.IsType<State_InGame>(Base.gameManager.CurrentState);
            Assert.True(Sent("KitchenLoad"));

            var eventManager = ServiceLocator.Find<EventManager>();
            Assert.True(eventManager.Has(Object.FindObjectOfType<AnalyticsAdjust>()));
            Assert.True(eventManager.Has(Object.FindObjectOfType<GameNotifier>()));

            // A won VIP stage: analytics flags it, the notifier remembers the level won.
            eventManager.Propagate(new StageFinishEvent(1, 102, 0, LevelConfig.Type.VIP, true), null);
            Assert.True(Sent("FlagVipPassed"));
            Assert.Equal(2, KitchenManagerUtility.lastWonStageIndex);

            eventManager.Propagate(new MegaRecipeFoundEvent(1, 77), null);
            // The notification is keyed by its tag and the recipe id, with the id given as the
            // string "77".
            Assert.True(ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.CookingBookMegaRecipe, "77"));
        }

        [Fact]
        public void EachListenerGetsAnEventOnceAndChangesDuringPropagationApplyFromTheNextEvent()
        {
            GameRun.Start();
            var eventManager = ServiceLocator.Find<EventManager>();
            var first = new Listener();
            var second = new Listener();
            var late = new Listener();
            first.onEvent = () =>
            {
                eventManager.UnRegister(second);
                eventManager.Register(late);
            };
            eventManager.Register(first);
            // This duplicate registration is expected to be ignored: first still receives one
            // event per Propagate.
            eventManager.Register(first);
            eventManager.Register(second);

            // During this call, first's hook removes second and adds late, yet second still
            // receives this event and late does not.
            eventManager.Propagate(new MegaRecipeFoundEvent(1, 1), null);
            Assert.Single(first.received);
            Assert.Single(second.received);
            Assert.Empty(late.received);

            // On the next event the changes apply: second is left out, late is included, and
            // first, which reruns its hook, counts 2.
            eventManager.Propagate(new MegaRecipeFoundEvent(1, 2), null);
            Assert.Equal(2, first.received.Count);
            Assert.Single(second.received);
            Assert.Single(late.received);
        }
    }
}
