/*
 * Shows a hint after every converter has stayed idle for a while, but only on levels listed in the
 * active stages. Start creates a game timer and registers for events. When the timer fires,
 * TriggerAHint asks HintDeterminer for the best hint for the first active customer and runs its
 * sequence, which reports back through HintSequenceFinished to re-arm the timer. Converter events
 * stop the timer while something is converting and restart it when converting ends or an input is
 * added. SetActiveStages must be called before Start or Stop, because both read the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Presentation.HintSystem;
using UnityEngine;

namespace LorviRa.Game.Gameplay.HintSystem {
    public class LevelDynamicHintController : EventListener 
    
    {
        private float idleDuration;
        private List<ConvertorPresenter> converters = new List<ConvertorPresenter>();
        private List<LevelConfig> activeStages;
        private GameTimer timer;
        /// <summary>
        /// Delay given to the timer each time it is re-armed. SetTriggerTime only affects later
        /// restarts.
        /// </summary>
        private float triggerTime = 2f;
        /// <summary>
        /// Kept so that Stop can destroy the hint's sequence if it is still running.
        /// </summary>
        private Hint hint;
        private LevelCustomerController customerController;
        private Action<Hint> onHintTriggered = a => { };
        private Action<Hint> onHintRemoved = a => { };
        private State_InGame gameState;
        private DynamicHintPresenter hintPresenter;
        private bool isStarted;

        public LevelDynamicHintController(LevelCustomerController customerController, List<ConvertorPresenter> converters, State_InGame gameState, DynamicHintPresenter dynamicHintPresenter) {
            this.customerController = customerController;
            this.converters = converters;
            this.gameState = gameState;
            this.hintPresenter = dynamicHintPresenter;

            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        public void Stop() {
            isStarted = false;

            // On a level without hints, Start never registered or created a timer, so there is
            // nothing to undo.
            if (!activeStages.Contains(gameState.levelConfiguration)) {
                return;
            }
            ServiceLocator.Find<EventManager>().UnRegister(this);
            
            // The timer is only created by Start, so it may still be null here.
            if (timer != null) {
                timer.Stop();
            }
            if (hint != null) {
                hint.Destroy();
            }
            
            hintPresenter.HideHintSign();
        }

        public void Start(Customer customer) {
            // Guards against a second event registration and a second timer while already running.
            if (isStarted) return;
            
            if (activeStages.Contains(gameState.levelConfiguration)) {
                isStarted = true;

                timer = new GameTimer(State_InGame.generalGameplayTimeChannel);
                timer.SetCallback(TriggerAHint);
                
                ServiceLocator.Find<EventManager>().Register(this);
                TryRestartTimer();
            }
        }

        public void Clear() {
        }

        private void TriggerAHint() {
            // With no customer waiting, the countdown is re-armed so that a hint is tried again
            // later.
            if (customerController.IsEmpty()) {
                TryRestartTimer();
                return;
            }
            // Only the first active customer is considered for the hint.
            Customer customer = customerController.ActiveCustomers().First();
            hint = new HintDeterminer().Determine(customer, converters);
            Debug.Log(hint.ToString());
            HintSequence sequence = hint.CreateHintSequence(gameState);
            // The sequence is given this controller so that it can call HintSequenceFinished when
            // it ends.
            sequence.Execute(this, gameState);
        }

        public void HintSequenceFinished() {
            hintPresenter.HideHintSign();
            TryRestartTimer();
        }

        public void OnEvent(GameEvent evt, object sender) {
            if (evt is ConverterActivatedEvent) {
                StopTimer();
            } else if (evt is ConverterFinishedEvent || evt is ConverterInputAddedEvent) {
                TryRestartTimer();
            }
        }

        private bool IsAtLeastOneConverterActive() {
            // True when any converter is converting. With no converters at all it is false, so the
            // timer can still run.
            return !converters.TrueForAll(c => !c.IsConverting());
        }

        private void StopTimer() {
            timer.Stop();
            hintPresenter.HideHintSign();
        }

        void TryRestartTimer() {
            // While a converter is busy the player is not idle, so no countdown starts; the next
            // ConverterFinishedEvent or input event tries again.
            if (IsAtLeastOneConverterActive()) {
                return;
            }
            timer.Start(triggerTime);
        }

        public void AddOnHintTriggeredListener(Action<Hint> callback) {
            onHintTriggered += callback;
        }

        public void AddOnHintRemovedListener(Action<Hint> callback) {
            onHintRemoved += callback;
        }
        
        public void SetTriggerTime(float triggerTime) {
            this.triggerTime = triggerTime;
        }

        public void SetActiveStages(List<LevelConfig> activeStages) {
            this.activeStages = activeStages;
        }
    }
}
