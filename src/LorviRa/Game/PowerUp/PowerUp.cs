/*
 * Base for timed power-ups with a per-level usage limit and an inventory cost. Init must run
 * before Execute; it sets the game state and the limit, and takes the lifetime from config.
 * Execute registers with the time manager, lets the subclass apply its effect, consumes one item
 * from the consumable inventory and propagates PowerUpExecutedEvent. UpdateTime then adds up time
 * until the lifetime is reached, when Completed counts the use, lets the subclass undo its effect,
 * unregisters and calls the completion callback.
 */
using System;
using LorviRa.Foundation.Base;
using LorviRa.Foundation.Base.TimeManagement;
using UnityEngine;

namespace LorviRa.Game.PowerUp {
    public class PowerUpExecutedEvent : GameEvent {
        public readonly PowerUp powerUp;

        public PowerUpExecutedEvent(PowerUp powerUp) {
            this.powerUp = powerUp;
        }
    }

    public abstract class PowerUp : Updatable, Destroyable {
        protected PowerUpConfig config;
        protected State_InGame gameState;
        protected bool isActive;
        protected bool isTimerActive;
        protected float passedTime;
        protected float lifeTime;
        protected Action onComplete;
        private int usageLimit;
        private int usageCount;

        protected abstract void DoExecute();
        protected abstract void DoCompleted();

        protected PowerUp(PowerUpConfig config) {
            this.config = config;
        }

        public void Init(State_InGame gameState, int usageLimit) {
            this.gameState = gameState;
            this.usageLimit = usageLimit;
            usageCount = 0;
            isActive = false;
            isTimerActive = false;
            passedTime = 0f;
            lifeTime = config.activeTime;
        }

        public void Execute(Action onComplete) {
            // A second Execute while one is running, or one made with the limit reached or no
            // stock, is ignored without consuming anything.
            if (IsActive() || !IsAvailable()) {
                return;
            }
            this.onComplete = onComplete;
            Start();
            DoExecute();
            ServiceLocator.Find<ConsumableInventory>().Consume(new ConsumablePowerUP(config), 1, "PowerUp_Execute");
            ServiceLocator.Find<EventManager>().Propagate(new PowerUpExecutedEvent(this), this);
        }

        protected void Completed() {
            // A use is counted on completion, not on execution; IsActive blocks a new Execute in
            // between.
            usageCount++;
            DoCompleted();
            Stop();
            onComplete();
        }

        public PowerUpConfig Config() {
            return config;
        }

        protected virtual void Start() {
            passedTime = 0f;
            isActive = true;
            isTimerActive = true;
            ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.secondaryTimeChannel);
        }

        protected virtual void Stop() {
            isActive = false;
            isTimerActive = false;
            ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
        }

        public bool IsActive() {
            return isActive;
        }

        public bool IsTimerActive() {
            return isTimerActive;
        }

        public float PassedTime() {
            return passedTime;
        }

        public float RemainingTime() {
            return lifeTime - passedTime;
        }

        public float LifeTime() {
            return lifeTime;
        }

        public bool IsAvailable() {
            return !IsUsageLimitReached() && ServiceLocator.Find<ConsumableInventory>().Has(new ConsumablePowerUP(config), 1);
        }

        public int AvailableNumber() {
            int stock = ServiceLocator.Find<ConsumableInventory>().GetStockNumber(new ConsumablePowerUP(config));
            // Example: a limit of 3 with 1 used and 5 in stock gives min(2, 5) = 2.
            return Mathf.Min(usageLimit - usageCount, stock);
        }

        public bool IsUsageLimitReached() {
            return usageCount >= usageLimit;
        }

        public void UpdateTime(float dt) {
            passedTime += dt;
            // Completion happens when the added-up time reaches the lifetime even if a frame
            // overshoots it. For example, lifetime 10, passed time 9.9 and dt 0.3 end at 10.2,
            // which leaves RemainingTime at -0.2.
            if (passedTime >= lifeTime) {
                Completed();
            }
        }

        public virtual void Destroy() {
            // Replacing the callback with a no-op means a later completion will not call back into
            // whoever executed the power-up.
            onComplete = () => { };
            ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
        }
    }
}
