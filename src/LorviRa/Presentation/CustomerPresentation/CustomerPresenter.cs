/*
 * Runs one customer's on-screen life. The figure tweens from its entry point to a slot, waits a
 * second on the game clock, shows the order, then walks to the exit point and destroys itself.
 * Setup must run first because it stores the customer and exit point and registers for events.
 * StartEntering then starts the chain, and each tween's completion starts the next step. While the
 * order is live, Update steps through emotion animations as the order's remaining time falls. The
 * owner hears about the exit through two callbacks: one when leaving starts and one just before
 * the object is destroyed.
 */
using System.Collections.Generic;
using DG.Tweening;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Foundation.Unity;
using LorviRa.Game;
using LorviRa.Game.Gameplay;
using DalreTor.HexaWord.Utility;
using TelreTro;
using Spine;
using Spine.Unity;
using UnityEngine;
using Type = DalreTor.HexaWord.Utility.Type;
using Random = UnityEngine.Random;

namespace LorviRa.Presentation.CustomerPresentation
{
    public class CustomerPresenter : MonoBehaviour, EventListener
    {
        [Type(typeof(CustomerBehavior))] 
        public string behaviorType;
        public OrderSlotPresenter orderSlotPrefab;
        public Transform orderContainer;
        public SkeletonGraphic skeletonGraphic;

        /// <summary>
        /// Multiplied into the skeleton's x scale by UpdateCustomerDirection; set it to -1 when the
        /// art faces the other way, so a positive direction still points the figure toward
        /// increasing x.
        /// </summary>
        public float skeltonDirection = 1;

        [System.Serializable]
        public class EmotionAnimationInfo
        {
            [SpineAnimation] 
            public string waitingAnimation;
            [SpineAnimation] 
            public string movingAnimation;
            /// <summary>
            /// A fraction of the order's lifetime, from 0 to 1; when the remaining-time ratio drops
            /// below it, Update moves to the next entry.
            /// </summary>
            public float dropThreshold;

        }

        /// <summary>
        /// Update only moves forward through this list, one entry per drop, so entries go in
        /// decreasing dropThreshold order.
        /// </summary>
        public List<EmotionAnimationInfo> emotionAnimationInfos;
        [SpineAnimation] public string deliveryAnimation;
        private Customer customer;

        private Vector3  exitPosition;

        private int currentEmotionIndex = 0;

        private OrderSlotPresenter orderPresenter;

        /// <summary>
        /// Set only while walking in or out and cleared on arrival, so OnEvent ignores pause
        /// changes while the customer stands at the slot or plays the delivery animation.
        /// </summary>
        private Tweener movementTweener;
        private float movementDuration;
        /// <summary>
        /// Seconds on the secondary gameplay time channel between reaching the slot and showing the
        /// order.
        /// </summary>
        private float orderStartAfterWaitDuration = 1;

        /// <summary>
        /// Both start as no-ops, so the presenter works even if the owner never sets them.
        /// </summary>
        private System.Action onExitingStartedCallback = () => { };
        private System.Action<CustomerPresenter> onExitedCallback = (CustomerPresenter a) => { };

        /// <summary>
        /// Starts no movement, so StartEntering must follow; returns this so the call can chain
        /// after Instantiate.
        /// </summary>
        public CustomerPresenter Setup(Customer customer,Vector3 enterPosition, Vector3 exitPosition,float movementDuration)
        {
            this.customer = customer;
            this.transform.position = enterPosition;
            this.exitPosition = exitPosition;
            this.movementDuration = movementDuration;

            ServiceLocator.Find<EventManager>().Register(this);

            return this;

        }
        
        /// <summary>
        /// Cancels a pending StartOrder on the game clock and stops event delivery, so neither
        /// reaches a destroyed object.
        /// </summary>
        void OnDestroy()
        {
            ServiceLocator.Find<GameClock>().UnSchedule(this);
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        public void StartEntering(Vector3 destination)
        {
            // Mathf.Sign returns 1 for zero, so a slot directly in line with the entry point
            // counts as the positive direction.
            UpdateCustomerDirection(Mathf.Sign(destination.x - transform.position.x));
            this.movementTweener = this.transform.DOMove(destination, movementDuration).OnComplete(() => this.StartWaiting());
            PlayCurrentMovingAnimation();
        }

        public void OnCustomerMissedOrServiced()
        {
            // Fires first so the owner can free the slot at once, even though a served customer
            // still plays the delivery animation before walking away.
            onExitingStartedCallback();
            if (customer.IsServiced())
            {
                // A served customer walks out only after the delivery animation completes; a
                // missed one leaves at once.
                PlayDelivaryAnimation();
            }
            else
            {
                StartExiting();
            }
            DestoryOrderPresenter();
        }

        private void DestoryOrderPresenter()
        {
            Destroy(orderPresenter.gameObject);
        }

        private void StartExiting()
        {

            UpdateCustomerDirection(Mathf.Sign(exitPosition.x - transform.position.x));
            this.movementTweener = this.transform.DOMove(exitPosition, movementDuration).OnComplete(() => this.OnExited());
            PlayCurrentMovingAnimation();
        }

        private void StartWaiting()
        {

            // Always faces the positive direction while waiting, whichever side the customer came
            // from.
            UpdateCustomerDirection(1);
            this.movementTweener = null;
            PlayCurrentWaitingAnimation();
            // The scheduled StartOrder is cancelled in OnDestroy if the customer is destroyed
            // during this wait.
            ServiceLocator.Find<GameClock>().Schedule(orderStartAfterWaitDuration, this.StartOrder, State_InGame.secondaryTimeChannel);
        }

        private void StartOrder()
        {
            orderPresenter = Instantiate(orderSlotPrefab, orderContainer.transform, false)
                                .Setup(customer.Order());
            customer.StartOrder();

            Tutorial.Check(Tutorial.ConditionType.OrderShow, customer.Order().recipe.food, Base.gameManager.TutorialSequenceNumber);

            AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenCustomerArrive,paramType:customer.Order().recipe.displayName_en);

        }

        private void OnExited()
        {
            onExitedCallback(this);
            Destroy(gameObject);
        }

        public Customer Customer() => customer;

        public void SetOnExitingStartedCallback(System.Action callback)
        {
            this.onExitingStartedCallback = callback;
        }

        public void SetOnExitedCallback(System.Action<CustomerPresenter> callback)
        {
            this.onExitedCallback = callback;
        }

        void Update()
        {
            if (this.customer == null)
                return;

            // Example: 6 seconds left of a 20 second order gives 0.3; with the current entry's
            // threshold at 0.5, the index advances and the next waiting animation plays. At most
            // one step happens per frame.
            float remainingTimeRatio = customer.Order().RemaingTime() / customer.Order().LifeTime();

            if (remainingTimeRatio < emotionAnimationInfos[currentEmotionIndex].dropThreshold)
            {
                ++currentEmotionIndex;
                PlayCurrentWaitingAnimation();
            }
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            // Pause changes only matter while a movement tween exists.
            if (this.movementTweener == null)
                return;

            if (evt is TimeChannelStateChangedEvent)
            {
                // The value is true when the general gameplay channel is globally paused, so true
                // pauses the tween and false resumes it.
                var isModuleTimeChannelEnabled = ServiceLocator.Find<TimeManager>().IsChannelGloballyPaused(State_InGame.generalGameplayTimeChannel);
                if (isModuleTimeChannelEnabled)
                {
                    movementTweener.Pause();
                }
                else
                {
                    movementTweener.Play();
                }
            }
        }

        private void PlayCurrentWaitingAnimation()
        {
            PlayAnimation(emotionAnimationInfos[currentEmotionIndex].waitingAnimation);
        }

        private void PlayCurrentMovingAnimation()
        {
            PlayAnimation(emotionAnimationInfos[currentEmotionIndex].movingAnimation);
        }

        private void PlayDelivaryAnimation()
        {
            // Plays once on track 0 and replaces the looping waiting animation.
            skeletonGraphic.AnimationState.SetAnimation(0, deliveryAnimation,false);
            skeletonGraphic.AnimationState.Complete += OnDeliveryAnimationEnded;
        }

        private void OnDeliveryAnimationEnded(TrackEntry trackEntry)
        {
            // Unsubscribes first so the handler runs only once; it reacts to the first completion
            // on the animation state after subscribing.
            skeletonGraphic.AnimationState.Complete -= OnDeliveryAnimationEnded;
            StartExiting();
        }
        
        private void PlayAnimation(string animationName)
        {
            // Loops on track 0 and replaces whatever was playing there.
            skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
        }


        private void UpdateCustomerDirection(float dir)
        {
            var scale = skeletonGraphic.transform.localScale;
            // Example: scale.x of -2, dir 1 and skeltonDirection 1 gives 2; taking the absolute
            // value keeps the size and flips only the sign.
            scale.x = Mathf.Abs(scale.x) * dir * skeltonDirection;
            skeletonGraphic.transform.localScale = scale;
        }

    }
}
