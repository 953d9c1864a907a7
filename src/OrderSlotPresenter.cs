/*
 * Shows one customer order: the recipe image and a time bar that follows the order's remaining
 * time and changes color through colorStages. Tapping the slot delivers the selected food if it
 * matches the recipe; otherwise it plays a no-recipe animation or opens the recipe popup, with
 * kitchen focus events sent around it. Every food added is destroyed, whether or not it matched.
 * Setup must run before Update, which reads order and the color stages each frame.
 */
using System;
using System.Collections.Generic;
using LorviRa;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Game;
using TelreTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each order can be display and consuem/deliver ingredients by clicking on it
/// </summary>
public class OrderSlotPresenter : FoodContainerPresenter
{
    /// <summary>
    /// threshold is the fraction of lifetime left at which the bar reaches color, with 1 meaning
    /// the full lifetime.
    /// </summary>
    [Serializable]
    public class ColorStage
    {
        public Color color;
        public float threshold;

        public ColorStage(Color color, float threshold)
        {
            this.color = color;
            this.threshold = threshold;
        }
    }

    [Serializable]
    public class Balloon
    {
        public Image image;
        public LocalText countLabel;
        public Image character;

        public bool Visible
        {
            // Shows or hides the balloon by toggling the image's parent object.
            set { image.transform.parent.gameObject.SetActive(value); }
        }
    }

    public SlidingBar remainingTimeBar;
    public Image remainingTimeBarImage;
    public ParticleSystem rewardParticle;
    public Button orderButton;
    public FoodOrder order;
    public Image orderImage;
    public List<ColorStage> colorStages;
    [SerializeField]
    Animation noRecipeAnimation;

    private bool flashCook;
    private bool helpingHandIsActive;
    private bool isNoRecipeEnabled = false;

    private ColorStage currentColorStage;
    private ColorStage previousColorStage;

    private static bool helpingHand = false;

    public UnityEvent helpingHandDone = new UnityEvent();

    public override Vector2 foodPosition
    {
        get
        {
            // Adds the local positions of three ancestors and the holder's anchored position to
            // get the slot's position in kitchen space.
            var slotPosition = (Vector2)(parentRectTransform.parent.parent.localPosition);
            slotPosition += (Vector2)parentRectTransform.parent.localPosition;
            slotPosition += (Vector2)parentRectTransform.localPosition;
            return slotPosition + foodHolder.anchoredPosition;
        }
    }

    public override bool Visible
    {
        set { gameObject.SetActive(value); }
    }

    public RectTransform Parent
    {
        get { return parentRectTransform.parent.AsRectTransform(); }
    }


    public OrderSlotPresenter Setup(FoodOrder order)
    {
        AddOrder(order);
        InitializeMechanicTweaks();
        // The first fade starts from the bar's current color at threshold 1 and goes toward
        // colorStages[0], so colorStages needs at least one entry.
        previousColorStage = new ColorStage(remainingTimeBarImage.color, 1);
        currentColorStage = colorStages[0];
        // The bar's maximum is the order lifetime, and Update sets the bar to the remaining time
        // against it.
        remainingTimeBar.SetMaxValue(order.LifeTime());
        return this;
    }

    public void AddOrder(FoodOrder newOrder)
    {
        order = newOrder;
        orderImage.sprite = newOrder.recipe.image;
    }

    protected override void InternalOnDestroy()
    {
        ServiceLocator.Find<GameClock>().UnSchedule(this);
        base.InternalOnDestroy();
    }

    void Update()
    {
        UpdateRemainingBarColor();
        remainingTimeBar.SetAbsoluteValue(order.RemaingTime());
    }

    void UpdateRemainingBarColor()
    {
        if (order.RemaingTime() <= 0)
            return;
        // Example with the previous stage at 1 and the current one at 0.5: a remaining fraction of
        // 0.75 gives 1 - 0.25/0.5 = 0.5, halfway between the colors. A value above 1 means the
        // fraction has dropped below the current threshold, so the next stage begins.
        var lerpValue = 1 - (order.RemaingTime() / order.LifeTime() - currentColorStage.threshold) / (previousColorStage.threshold - currentColorStage.threshold);
        if (lerpValue > 1)
            GoToNextColorState();
        else
            remainingTimeBarImage.color = Color.Lerp(previousColorStage.color, currentColorStage.color, lerpValue);
    }

    /// <summary>
    /// Snaps to the finished stage's color and moves to the next index, held at the last stage.
    /// </summary>
    void GoToNextColorState()
    {
        remainingTimeBarImage.color = currentColorStage.color;

        previousColorStage = currentColorStage;
        var currentNumber = colorStages.FindIndex(c => c == currentColorStage) + 1;
        currentNumber = Mathf.Min(currentNumber, colorStages.Count - 1);
        currentColorStage = colorStages[currentNumber];
    }

    private void InitializeMechanicTweaks()
    {
        if (State_InGame.conditionObserver == null)
            return;
        if (State_InGame.conditionObserver.IsNoRecipeActive())
        {
            isNoRecipeEnabled = true;
        }
    }

    public override bool CanAccept(FoodPresenter food)
    {
        // Only the recipe's exact food config is accepted, and only while an order is set.
        return food != null && order != null && food.data == order.recipe.food;
    }

    public override void AddFood(FoodPresenter food)
    {
        // Delivery and the reward particle happen only on a matching food; the food object is
        // destroyed either way.
        base.AddFood(food);
        if (order != null)
        {
            if (food.data == order.recipe.food)
            {
                if (helpingHandIsActive)
                {
                    helpingHandIsActive = false;
                }

                order.Deliver();
                State_InGame state = GetComponentInParent<State_InGame>();
                rewardParticle.Play();
            }
        }

        Destroy(food.gameObject);
    }

    public override void SetAnimationToGlow(bool isGlowing)
    {
        if (isGlowing)
        {
            // An ItemScaler is added only if none exists and is removed when glow turns off, so
            // repeated calls do not stack.
            ItemScaler scaler = gameObject.GetComponent<ItemScaler>();
            if (scaler == null)
                gameObject.AddComponent<ItemScaler>().HighlightUsingDOTween();
        }
        else
        {
            ItemScaler scaler = gameObject.GetComponent<ItemScaler>();
            if (scaler != null)
                scaler.Destroy();
        }
    }

    public void OnDisplayOrder()
    {
        // A matching selected food is delivered straight away without moving, and the selection is
        // cleared.
        if (KitchenManager.CurrentSelectedFood != null && CanAccept(KitchenManager.CurrentSelectedFood))
        {
            AddFood(KitchenManager.CurrentSelectedFood);
            KitchenManager.CurrentSelectedFood = null;
        }
        else
        {
            if (isNoRecipeEnabled)
                noRecipeAnimation.Play();
            else
            {
                Tutorial.Check(Tutorial.ConditionType.Tap, order.recipe.food, gameManager.TutorialSequenceNumber);
                ServiceLocator.Find<EventManager>().Propagate(new KitchenLostFocusEvent(true), this);

                // The tag is captured so the popup's close callback can run the tutorial check
                // with it.
                var tempTag = this.tag;
                gameManager.OpenPopup<Popup_ShowRecipe>().Setup(order.recipe, delegate ()
                {
                    ServiceLocator.Find<EventManager>().Propagate(new KitchenLostFocusEvent(false), this);

                    Tutorial.Check(Tutorial.ConditionType.Tap, tempTag, gameManager.TutorialSequenceNumber);
                });
                AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenRecipe, string.Empty, "Recipe", order.recipe.displayName_en);

                // Calls OnTrashCancel on this object and its ancestors; KitchenPresenter defines
                // it to reset the trash controller.
                gameObject.SendMessageUpwards("OnTrashCancel");
            }
        }
    }
}
