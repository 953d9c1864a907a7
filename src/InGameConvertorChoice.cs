/*
 * A convertor choice button. Setup stores its index, sprite, square size and callback, and starts
 * repeating the spine effect. A click cancels trash and reports the index to the callback. The
 * effect freezes while the secondary time channel is globally paused.
 */
using System;
using LorviRa.Foundation.Base.TimeManagement;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

    public class InGameConvertorChoice : Base, EventListener
    {
        public Image image;
        public SkeletonGraphic spineEffect;
        public Sprite choiceContainerBackgroundOne;
        public Sprite choiceContainerBackgroundTwo;
        public Sprite choiceContainerBackgroundThree;

        public string effectName = string.Empty;
        public float showEffectRate = 2f; 

        private int index;
        private Action<int> callbackFunc;

        void Awake()
        {
            ServiceLocator.Find<EventManager>().Register(this);
        }

        void OnDestroy()
        {
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        public InGameConvertorChoice Setup(int itemIndex, float size, Sprite sprite, Action<int> callback)
        {
            // The effect first plays immediately and then repeats every showEffectRate seconds.
            // The rate is read when Setup is called.
            InvokeRepeating(nameof(ShowEffect), 0f, showEffectRate);
            index = itemIndex;
            image.sprite = sprite;
            // The size sets both width and height. For example, 120 gives 120×120.
            rectTransform.sizeDelta = Vector2.one * size;
            callbackFunc = callback;

            return this;
        }

        void ShowEffect()
        {
            if (spineEffect != null && !MonoEx.IsNullOrEmpty(effectName))
            {
                spineEffect.AnimationState.SetAnimation(0, effectName, false);
            }
        }

        public void OnClick()
        {
            SendMessageUpwards("OnTrashCancel");
            callbackFunc(index);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            // Recomputed on every time channel state change, not just changes to the secondary
            // channel.
            if (evt.IsTypeOf<TimeChannelStateChangedEvent>())
            {
                spineEffect.freeze =
                    ServiceLocator.Find<TimeManager>().IsChannelGloballyPaused(State_InGame
                        .secondaryTimeChannel);
            }
        }
    }
