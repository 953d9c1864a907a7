/*
 * Typed multicast callback: listeners are added and removed, Invoke calls them all with one value,
 * and Dispose drops every listener.
 */
using System;
using LorviRa.Game.Gameplay.Ordering;
using LorviRa.Utiltiy.Base;
using UnityEngine;

namespace LorviRa.Game.Gameplay {
    public class CallbackHandler<T> : IDisposable {
        /// <summary>
        /// The empty initial delegate keeps Invoke from hitting null when no listener is attached.
        /// </summary>
        private event Action<T> callback = delegate { };

        public CallbackHandler() {
        }

        public void Add(Action<T> callback) {
            this.callback += callback;
        }

        public void Remove(Action<T> callback) {
            this.callback -= callback;
        }

        public void Dispose() {
            callback = delegate { };
        }


        public void Invoke(T value) {
            callback.Invoke(value);
        }
    }
}
