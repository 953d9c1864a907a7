/*
 * Holds a value and calls every listener with the new value on each SetValue, even when it equals
 * the old one. The delegate starts as a no-op, so calling it is valid even after every listener is
 * removed. Destroy swaps back to that no-op, which drops all listeners at once.
 */
using System;
using LorviRa.Foundation.Base;

namespace LorviRa.Game.Gameplay {
    public class ListenableVariable<T> : Destroyable {
        private Action<T> onValueChanged = a => { };
        private T value;

        public ListenableVariable() {
            this.value = default(T);
        }
        public ListenableVariable(T initialValue) {
            this.value = initialValue;
        }

        public T Value() {
            return value;
        }
        public void SetValue(T value) {
            this.value = value;
            onValueChanged(value);
        }
        public void AddListener(Action<T> callback) {
            onValueChanged += callback;
        }
        public void RemoveListener(Action<T> callback) {
            onValueChanged -= callback;
        }

        public void Destroy() {
            onValueChanged = a => { };
        }
    }
}
