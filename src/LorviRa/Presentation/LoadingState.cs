/*
 * Shows a loading screen while another GameState loads asynchronously. The new state opens only
 * once the load has finished and at least minWaitDuration seconds have passed. Callers chain
 * SetMinWaitDuration and SetOnOppenedCallback before Setup<T>, which starts the watch and the
 * load. Setup must come last, because a completed load reads both values. The bar shows the
 * smaller of load progress and elapsed time, so it cannot outrun the minimum wait. Back is
 * disabled while loading.
 */
using System;
using LorviRa.Foundation.Unity;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation
{
    public class LoadingState : GameState
    {
        public Image loadingBarImage;
        public UnityWatch watch;

        private float minWaitDuration = 1f;

        /// <summary>
        /// Stored through the non-generic StateAction so a callback for any state type fits in one
        /// field.
        /// </summary>
        private StateAction onOpennedCallback;
        private ResourceRequest request;

        private void Awake()
        {
            this.loadingBarImage.fillAmount = 0f;
        }

        public LoadingState SetMinWaitDuration(float minWaitDuration)
        {
            this.minWaitDuration = minWaitDuration;
            return this;
        }

        public LoadingState SetOnOppenedCallback<T>(Action<T> onOppendCallback)
            where T : GameState
        {
            this.onOpennedCallback = new StateAction<T>(onOppendCallback);
            return this;
        }

        public LoadingState Setup<T>() where T : GameState
        {
            this.watch.StartWatch();
            this.request = gameManager.LoadAsync<T>(OnNextStateLoaded);
            return this;
        }

        /// <summary>
        /// Opens immediately if the minimum wait has already elapsed, otherwise schedules the rest.
        /// For example, with a 1-second minimum and a load finishing at 0.3 s, the state opens 0.7
        /// s later.
        /// </summary>
        private void OnNextStateLoaded(GameState loadedAsset)
        {
            Debug.Log("Asset Loaded");
            if (watch.Duration() >= minWaitDuration)
            {
                OpenState(loadedAsset);
            }
            else
            {
                ServiceLocator.Find<UnityClock>().Schedule(this.minWaitDuration - watch.Duration(), () =>
                {
                    OpenState(loadedAsset);
                });
            }
        }

        private void OpenState(GameState stateAsset)
        {
            this.watch.StopWatch();
            var loadedState = this.gameManager.OpenState(stateAsset);
            if (this.onOpennedCallback != null)
            {
                this.onOpennedCallback.Invoke(loadedState);
            }
        }

        // Update is called once per frame
        private void Update()
        {
            if (this.request != null)
            {
                // Takes the minimum of the two so both must finish. For example, progress 0.9 at
                // 0.5 s of a 1 s wait fills the bar to 0.5.
                this.loadingBarImage.fillAmount = Mathf.Min(this.request.progress, watch.Duration() / minWaitDuration);
            }
        }

        public override void Back()
        {
            // do nothing, disable back button
        }

        private interface StateAction
        {
            void Invoke(GameState state);
        }

        /// <summary>
        /// Casts the opened state with as, so the callback receives null when the state is not a T.
        /// </summary>
        private class StateAction<T> : StateAction
            where T : GameState
        {
            private Action<T> action;

            public StateAction(Action<T> action)
            {
                this.action = action;
            }

            public void Invoke(GameState state)
            {
                this.action.Invoke(state as T);
            }
        }
    }
}
