using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelreTro
{
    /// <summary>
    /// The screen machine behind Game: one current state, and a stack of popups over it. States
    /// and popups are instantiated from prefabs found by type name through Resources, under this
    /// object's transform. Needs no Awake (Game declares its own): everything is lazy.
    /// </summary>
    public class GameManager : Base
    {
        /// <summary>
        /// Resources folder of the state and popup prefabs, each named after its type.
        /// </summary>
        public const string PrefabFolder = "GameObjects/States/";

        private const int PopupSortingStep = 10;

        private GameState currentState;
        private readonly List<GameState> popups = new List<GameState>();

        public GameState CurrentState
        {
            get { return currentState; }
        }

        /// <summary>
        /// The top popup, or null when none is open.
        /// </summary>
        public GameState CurrentPopup
        {
            get { return popups.Count > 0 ? popups[popups.Count - 1] : null; }
        }

        public static string PrefabPath(Type stateType)
        {
            return PrefabFolder + stateType.Name;
        }

        #region States

        public T OpenState<T>() where T : GameState
        {
            return (T)OpenState(LoadPrefab<T>());
        }

        /// <summary>
        /// Instantiates the prefab as the current state and closes the one it replaces. Open
        /// popups stay open.
        /// </summary>
        public GameState OpenState(GameState prefab)
        {
            var state = Create(prefab);
            state.transform.SetAsFirstSibling();
            var previous = currentState;
            currentState = state;
            if (previous != null && previous != state)
            {
                Discard(previous);
            }
            return state;
        }

        /// <summary>
        /// Loads T's prefab in the background and hands the prefab (not an instance) to onLoaded.
        /// </summary>
        public ResourceRequest LoadAsync<T>(Action<GameState> onLoaded) where T : GameState
        {
            var request = Resources.LoadAsync<T>(PrefabPath(typeof(T)));
            request.completed += operation =>
            {
                var asset = request.asset;
                var prefab = asset as GameState;
                if (prefab == null && asset is GameObject)
                {
                    prefab = ((GameObject)asset).GetComponent<GameState>();
                }
                onLoaded(prefab);
            };
            return request;
        }

        #endregion

        #region Popups

        public T OpenPopup<T>() where T : GameState
        {
            return (T)Push(Create(LoadPrefab<T>()));
        }

        public T OpenPopup<T>(GameObject prefab) where T : GameState
        {
            var instance = Instantiate(prefab, transform, false);
            instance.name = prefab.name;
            return (T)Push(instance.GetComponent<T>());
        }

        /// <summary>
        /// The open popup of type T nearest the top, or null.
        /// </summary>
        public T GetPopupInstance<T>() where T : GameState
        {
            for (int i = popups.Count - 1; i >= 0; i--)
            {
                if (popups[i] is T)
                {
                    return (T)popups[i];
                }
            }
            return null;
        }

        public void ClosePopup()
        {
            ClosePopup(false);
        }

        /// <summary>
        /// Closes the top popup, or every popup when all is true.
        /// </summary>
        public void ClosePopup(bool all)
        {
            do
            {
                var top = CurrentPopup;
                if (top == null)
                {
                    return;
                }
                ClosePopup(top);
            }
            while (all);
        }

        /// <summary>
        /// Closes that popup wherever it is in the stack; a popup that is not open is ignored.
        /// </summary>
        public void ClosePopup(GameState popup)
        {
            if (popups.Remove(popup))
            {
                Discard(popup);
            }
        }

        #endregion

        /// <summary>
        /// Closes that popup without asking its own Back; a state is left open.
        /// </summary>
        public void Back(GameState state)
        {
            ClosePopup(state);
        }

        /// <summary>
        /// The device back button: the top popup's Back, or else the current state's.
        /// </summary>
        public void OnBackButton()
        {
            if (CurrentPopup != null)
            {
                CurrentPopup.Back();
            }
            else if (currentState != null)
            {
                currentState.Back();
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackButton();
            }
        }

        /// <summary>
        /// GameState.Close: closes a popup or the current state; anything else is just destroyed.
        /// </summary>
        internal void Close(GameState state)
        {
            if (popups.Remove(state))
            {
                Discard(state);
            }
            else if (state == currentState)
            {
                currentState = null;
                Discard(state);
            }
            else
            {
                Destroy(state.gameObject);
            }
        }

        private static T LoadPrefab<T>() where T : GameState
        {
            var prefab = Resources.Load<T>(PrefabPath(typeof(T)));
            if (prefab == null)
            {
                throw new InvalidOperationException("No prefab for " + typeof(T).Name + " at Resources/" + PrefabPath(typeof(T)));
            }
            return prefab;
        }

        private GameState Create(GameState prefab)
        {
            var instance = Instantiate(prefab, transform, false);
            instance.name = prefab.name;
            return instance;
        }

        /// <summary>
        /// Puts the popup on top of the stack and draws it above the popups under it.
        /// </summary>
        private GameState Push(GameState popup)
        {
            popups.Add(popup);
            popup.transform.SetAsLastSibling();
            var canvas = popup.GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = popup.gameObject.AddComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingOrder = popups.Count * PopupSortingStep;
            }
            return popup;
        }

        private static void Discard(GameState state)
        {
            Destroy(state.gameObject);
            state.NotifyClosed();
        }
    }
}
