/*
 * Ends a level when any registered condition reaches its cap. Each checker is registered with the
 * closing controller, which hands it the level state. Start makes every checker subscribe to one
 * listenable counter, and the first value at or above a cap stops that checker and calls
 * CloseLevel. Closing stops the customer controller, records the cause, notifies listeners and
 * unsubscribes every checker.
 */
using System;
using System.Collections.Generic;

namespace LorviRa.Game.Gameplay {
    public abstract class ClosingConditionChecker {
        protected LevelClosingController closingController;

        protected LevelStateController stateController;

        /// <summary>
        /// Must run before Start, since the subclasses read their counter from stateController;
        /// AddConditionChecker does this.
        /// </summary>
        public void SetControllers(LevelClosingController closingController, LevelStateController stateController) {
            this.closingController = closingController;
            this.stateController = stateController;
        }

        public abstract void Start();

        public abstract void Stop();

        /// <summary>
        /// Stops listening before closing, so further counter changes during closing do not reach
        /// CloseLevel again through this checker.
        /// </summary>
        protected void OnSatisfied() {
            Stop();
            closingController.CloseLevel(this);
        }
    }

    public abstract class BasicCappedClosingConditionChecker<T> : ClosingConditionChecker
        where T : IComparable {

        private T cap;

        protected BasicCappedClosingConditionChecker(T cap) {
            this.cap = cap;
        }

        public override void Start() {
            VariableToListen().AddListener(OnValueChanged);
        }

        private void OnValueChanged(T value) {
            // Satisfied at or above the cap: with a cap of 3, values 0 to 2 are ignored and 3
            // closes the level.
            if (value.CompareTo(cap) >= 0) {
                UnityEngine.Debug.Log("Closing Condition Satisfied " + GetType());
                OnSatisfied();
            }
        }

        /// <summary>
        /// Removes the same method group that Start added, and delegates for the same method and
        /// instance compare equal, so this instance's listener is taken off.
        /// </summary>
        public override void Stop() {
            VariableToListen().RemoveListener(OnValueChanged);
        }

        public T GetCap() {
            return cap;
        }

        public abstract ListenableVariable<T> VariableToListen();

    }

    public class BurningClosingConditionChecker : BasicCappedClosingConditionChecker<int> {
        public BurningClosingConditionChecker(int cap) : base(cap) {
        }

        public override ListenableVariable<int> VariableToListen() {
            return stateController.totalBurns;
        }
    }

    public class MissedOrdersClosingConditionChecker : BasicCappedClosingConditionChecker<int> {
        public MissedOrdersClosingConditionChecker(int cap) : base(cap) {
        }

        public override ListenableVariable<int> VariableToListen() {
            return stateController.totalFailedOrders;
        }
    }

    public class OrdersClosingConditionChecker : BasicCappedClosingConditionChecker<int> {
        public OrdersClosingConditionChecker(int cap) : base(cap) {
        }

        public override ListenableVariable<int> VariableToListen() {
            return stateController.totalOrders;
        }
    }

    public class TimeClosingConditionChecker : BasicCappedClosingConditionChecker<float> {
        public TimeClosingConditionChecker(float cap) : base(cap) {
        }

        public override ListenableVariable<float> VariableToListen() {
            return stateController.elapsedTime;
        }
    }

    public class TrashClosingConditionChecker : BasicCappedClosingConditionChecker<int> {
        public TrashClosingConditionChecker(int cap) : base(cap) {
        }

        public override ListenableVariable<int> VariableToListen() {
            return stateController.totalTrashes;
        }
    }

    public class LevelClosingController {
        private readonly LevelStateController stateController;

        private readonly LevelCustomerController customerController;

        private List<ClosingConditionChecker> conditionCheckers = new List<ClosingConditionChecker>();

        /// <summary>
        /// Null until CloseLevel has run.
        /// </summary>
        private ClosingConditionChecker closingCause;

        private Action<ClosingConditionChecker> onLevelClosed = delegate {  };

        public LevelClosingController(LevelCustomerController customerController,
            LevelStateController stateController) {

            this.stateController = stateController;
            this.customerController = customerController;
        }

        public void AddConditionChecker(ClosingConditionChecker conditionChecker) {
            conditionChecker.SetControllers(this, stateController);
            conditionCheckers.Add(conditionChecker);
        }

        public void Start() {
            conditionCheckers.ForEach(c => c.Start());
        }

        /// <summary>
        /// Stops new customers first and records the cause before listeners run, so they can read
        /// it through ClosingCause. Then it unsubscribes all checkers, including the one that
        /// triggered this call.
        /// </summary>
        public void CloseLevel(ClosingConditionChecker cause) {
            customerController.Stop();
            closingCause = cause;
            onLevelClosed(cause);
            Stop();
        }

        public ICollection<ClosingConditionChecker> ConditionCheckers() {
            return conditionCheckers;
        }

        public void Stop() {
            conditionCheckers.ForEach(c => c.Stop());
        }

        public void AddOnLevelClosedListener(Action<ClosingConditionChecker> callback) {
            onLevelClosed += callback;
        }

        public ClosingConditionChecker ClosingCause() {
            return closingCause;
        }

        /// <summary>
        /// Matches by runtime type, so subclasses of T count too; FindCondition returns the first
        /// such checker, or null when none is registered.
        /// </summary>
        public bool HasConditionChecker<T>() where T : ClosingConditionChecker {
            return conditionCheckers.Find(c => c is T) != null;
        }

        public T FindCondition<T>() where T : ClosingConditionChecker {
            return conditionCheckers.Find(c => c is T) as T;
        }

        public void ClearConditions() {
            conditionCheckers.Clear();
        }

        public void Clear() {
            // Replaces the listener chain with an empty delegate so CloseLevel can still invoke
            // it, then empties the checker list.
            onLevelClosed = delegate {  };
            ClearConditions();
        }
    }
}
