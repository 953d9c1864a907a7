/*
 * Drives one food item on screen: its sprite, selection highlight and tooltip, drag and drop
 * between containers, burnt state and effect animations. Setup fills the image and places the item
 * through the blender. After that, UpdateTime runs each tick of the secondary time channel as a
 * three-step drag state machine (Normal, Dragging, Drop). It follows the drag handle, asks
 * FoodContainerPresenter for a drop target, hands the food over through AddFood, and then eases
 * the item to its owner's position. Selection changes are broadcast as FoodSelectedEvent or
 * FoodDeselectedEvent, and pausing the channel freezes the Spine effects.
 */
using LorviRa;
using LorviRa.Foundation.Base.TimeManagement;
using TelreTro;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FoodPresenter : Base, Updatable, EventListener
{
    public FoodConfig data;
    /// <summary>
    /// Position smoother: code writes the target into value, and UpdateTime copies current to the
    /// anchored position whenever Update reports a change.
    /// </summary>
    public BlenderVector2 blender = new BlenderVector2(0f, 0f, 60f);

    public Image image;
    public GameObject selectionContent;
    public GameObject selectionMarker;
    public Tooltip tooltip;
    public UIDragable handle;
    public UIDragState dragstate;
    public HoldOnUI holdOnUIScr;
    public SkeletonGraphic backgroundEffect;
    public SkeletonGraphic burningEffect;
    /// <summary>
    /// The container holding this food. The drag branches of UpdateTime read it directly, so it is
    /// expected to be assigned before a drag starts.
    /// </summary>
    public FoodContainerPresenter owner;
    public FoodServceAnimation serveAnimation;

    public Animator animator;
    
    public string foodReadyAnimation = string.Empty;
    public string megaRecipeCook = string.Empty;
    public string burningFoodAnimation = string.Empty; // THIS IS FOR SPINE BURNING FOOD ANIM
    [HideInInspector] public bool isDisabled = false;

    public UnityEngine.Events.UnityEvent OnPremium = new UnityEngine.Events.UnityEvent();

    [HideInInspector]
    public bool IsBurnt { get; set; } 

    private bool tooltipIsActive = false;
    private GameState tooltipPopup;

    /// <summary>
    /// Subscribes to events for pause handling in OnEvent and to the secondary channel for
    /// UpdateTime; OnDestroy undoes both.
    /// </summary>
    private void Awake()
    {
        ServiceLocator.Find<EventManager>().Register(this);
        ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.secondaryTimeChannel);
    }

    public FoodPresenter Setup(FoodConfig foodData, Vector2 initPosition, bool isDisabled = false)
    {
        data = foodData;

        this.isDisabled = isDisabled;
        image.sprite = data.image;
        // Disabled items get the gray material, and UpdateTime returns at once for them, so they
        // cannot be dragged.
        if (isDisabled)
        {
            image.material = gameManager.grayScaleMaterial;
        }
        image.preserveAspect = true;
        image.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        image.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);

        // The blender is seeded with initPosition and its value is applied immediately, so the
        // item starts in place without easing in.
        rectTransform.anchoredPosition = blender.Setup(initPosition).value;

        return this;
    }

    private void OnDestroy()
    {
        ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
        ServiceLocator.Find<EventManager>().UnRegister(this);
    }

    /// <summary>
    /// The selected food is only written when it changes. The tap analytics event is sent only when
    /// no drag is in progress. SendMessageUpwards lets a parent that handles OnTrashCancel react.
    /// </summary>
    public void OnClick()
    {
        if (KitchenManager.CurrentSelectedFood != this)
        {
            KitchenManager.CurrentSelectedFood = this;
        }
        if (dragstate == UIDragState.Normal)
        {
            AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenTap,data.displayName_en);
        }
        gameObject.SendMessageUpwards("OnTrashCancel");
    }

    public void OnSelection(bool isSelected)
    {
        // Container highlights and the marker follow the selection even for burnt food. For burnt
        // food, the early return skips the glow, the tooltip, the events and the tutorial check.
        HighlightAcceptingContainers(isSelected);

        selectionMarker.SetActive(isSelected);
        if (IsBurnt) return;
      
        if (isSelected){

            // A new material instance is made each time, so the Top and Bottom values set below
            // apply to this item only.
            image.material = new Material(gameManager.glowMaterial);

            // The sprite's vertical bounds become fractions of its texture height: a rect from y
            // 256 to 512 in a 1024-high texture gives pbot 0.25 and ptop 0.5.
            float ptop = ((image.sprite.textureRect.yMax / image.sprite.texture.height) );
            float pbot = ((image.sprite.textureRect.yMin / image.sprite.texture.height));

            image.material.SetFloat("Top", pbot);
            image.material.SetFloat("Bottom", ptop);

            image.gameObject.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
            
        }else{
            image.material = null;
            image.gameObject.transform.localScale = Vector3.one;
        }

        // Raw ingredients show their name tooltip in place of the selection marker.
        if (isSelected && data.state == FoodConfig.State.Raw)
        {
            tooltip.Setup(data.DisplayName);
            tooltip.gameObject.SetActive(true);
            selectionMarker.SetActive(false);            
        }
        else if (!isSelected)
        {
            tooltip.gameObject.SetActive(false);
        }
        if (isSelected)
        {
            ServiceLocator.Find<EventManager>().Propagate(new FoodSelectedEvent(data), this);
        }
        else
        {
            ServiceLocator.Find<EventManager>().Propagate(new FoodDeselectedEvent(data), this);
        }
        Tutorial.Check(Tutorial.ConditionType.Tap, data, gameManager.TutorialSequenceNumber);
    }

    public void HighlightAcceptingContainers(bool isHighlighted)
    {
        // Glow is toggled on every container that would accept this food. When turning it off, the
        // owner is also cleared, because the finder skips the owner.
        var containers = FoodContainerPresenter.FindFoodContainer(this);
        if (containers != null)
        {
            foreach (var item in containers)
            {
                item.SetAnimationToGlow(isHighlighted);
            }
        }
        //highlight the current owner as well -if deselecting
        if (!isHighlighted && owner != null) owner.SetAnimationToGlow(false);
    }

    /// <summary>
    /// Removes the selection visuals and marks the food burnt, so later OnSelection calls skip the
    /// glow. It plays the burning effect once and replaces the sprite only when a spoiled image is
    /// given. The Complete handler hides the effect when the animation ends, and a new handler is
    /// added on each call.
    /// </summary>
    public void BurnFood(Sprite spoiledFoodImage)
    {
        HighlightAcceptingContainers(false);
        image.material = null;
        image.gameObject.transform.localScale = Vector3.one;
        IsBurnt = true;
        burningEffect.gameObject.SetActive(true);
        burningEffect.AnimationState.SetAnimation(0, burningFoodAnimation, false);
        if (spoiledFoodImage != null)
        {
            image.sprite = spoiledFoodImage;
        }
        burningEffect.AnimationState.Complete += (trackEntry) =>
        {
            burningEffect.gameObject.SetActive(false);
        };
    }

    public void SetPremium()
    {
        OnPremium.Invoke();
    }

    public void ShowFinalFoodDone()
    {
        animator.SetTrigger("FinalFood");
    }

    /// <summary>
    /// Sets only the blender target; the visible position catches up in later UpdateTime calls.
    /// </summary>
    public void SetPosition(Vector2 position)
    {
        blender.value = position;
        selectionContent.SetActive(false);
        tooltip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the ready effect once when an animation name is set. Stopping clears track 0 and hides
    /// the effect.
    /// </summary>
    public void FoodReadyAnimation(bool isStarted)
    {
        if (isStarted)
        {
            if (backgroundEffect != null && foodReadyAnimation.HasContent())
            {
                backgroundEffect.gameObject.SetActive(true);
                backgroundEffect.AnimationState.SetAnimation(0, foodReadyAnimation, false);
            }
        }
        else
        {
            if (backgroundEffect != null)
            {
                backgroundEffect.AnimationState.SetEmptyAnimation(0, 0f);
                backgroundEffect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as FoodReadyAnimation. Both share backgroundEffect and track 0, so
    /// starting one replaces the other.
    /// </summary>
    public void MegaDishCookAnimation(bool isStarted)
    {
        if (isStarted)
        {
            if (backgroundEffect != null && megaRecipeCook.HasContent())
            {
                backgroundEffect.gameObject.SetActive(true);
                backgroundEffect.AnimationState.SetAnimation(0, megaRecipeCook, false);
            }
        }
        else
        {
            if (backgroundEffect != null)
            {
                backgroundEffect.AnimationState.SetEmptyAnimation(0, 0f);
                backgroundEffect.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateTime(float dt)
    {
        if (isDisabled)
        {
            return;
        }

        // The switch from Normal to Dragging happens on the first tick the handle reports
        // dragging. The item moves to the end of its siblings so it draws above the others, and
        // the selection UI is hidden.
        if (handle.isDragging)
        {
            if (dragstate == UIDragState.Normal)
            {
                transform.SetAsLastSibling();
                dragstate = UIDragState.Dragging;
                selectionContent.SetActive(false);
                tooltip.gameObject.SetActive(false);
                if (KitchenManager.CurrentSelectedFood != this)
                {
                    KitchenManager.CurrentSelectedFood = this;
                }
            }
            if (owner.IsTypeOf<ConvertorPresenter>())
            {
                owner.As<ConvertorPresenter>().SetServePlate(false);
            }
            // While dragging, the target follows the handle on every tick.
            blender.value = handle.position;
        }
        else if (dragstate == UIDragState.Dragging)
        {
            // The first tick after release resolves the drop. Only containers that accept the food
            // and contain its rect position are candidates.
            dragstate = UIDragState.Drop;
            var container = FoodContainerPresenter.FindAcceptingFoodContainerOnDrop(this, handle.position);
            if (container != null)
            {
                if (container.IsTypeOf<ConvertorPresenter>())
                    container.As<ConvertorPresenter>().OnTapAnimation();

                // Leaving a Serve or Oven owner closes its door. This check reads the owner before
                // AddFood replaces it.
                if (owner.tag == "Serve" || owner.tag == "Oven")
                {
                    owner.As<ConvertorPresenter>().CloseDoorAnimation();
                }
                KitchenManager.CurrentSelectedFood = null;
                container.AddFood(this);
                // The analytics label depends on this food's own tag, not on the target's.
                if (tag != "Serve")
                {
                    AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.NONE,  data.displayName_en, "Convertor");
                }
                else
                {
                    AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.NONE,  data.displayName_en, "Serve");
                }                
            }
            else
            {
                // On a failed drop the food keeps its owner. A convertor under the pointer that
                // would refuse it shows the forbidden sign, and the drag-failed event is sent.
                if (owner.IsTypeOf<ConvertorPresenter>())
                {
                    owner.As<ConvertorPresenter>().SetServePlate(true);
                }
                var dropTarget = FoodContainerPresenter.FindFoodContainerOnDrop(this, handle.position);
                if ((dropTarget != null) && (dropTarget is ConvertorPresenter))
                {
                    (dropTarget as ConvertorPresenter).ShowForbiddenSign();
                }
                KitchenManager.CurrentSelectedFood = null;
                AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenDragFailed, string.Empty, "Drag_Failed", data.displayName_en, null);
            }
        }
        else if (dragstate == UIDragState.Drop)
        {
            // On the tick after Drop, the item returns to Normal. It eases to the owner's serve
            // position if a served dish is ready there, and otherwise to the owner's holder
            // position.
            dragstate = UIDragState.Normal;
            selectionContent.SetActive(true);
            if (owner.IsTypeOf<ConvertorPresenter>() && owner.As<ConvertorPresenter>().serveFoodReady != null)
            {
                blender.value = owner.As<ConvertorPresenter>().servePosition;
            }
            else
            {
                if (owner.IsTypeOf<IngredientPresenter>())
                {
                    blender.value = owner.As<IngredientPresenter>().foodPosition;
                }
                else
                {
                    blender.value = owner.foodPosition;
                }
            }
        }



        // The blender runs on every tick, including in Normal state, so any new target set above
        // or by SetPosition is eased toward.
        if (blender.Update(dt))
        {
            rectTransform.anchoredPosition = blender.current;            
        }
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        // Any channel state change rechecks whether the secondary channel is paused and freezes or
        // unfreezes the Spine effects to match.
        if (evt is TimeChannelStateChangedEvent)
        {
            var isPaused =
                ServiceLocator.Find<TimeManager>().IsChannelGloballyPaused(State_InGame.secondaryTimeChannel);
            if (backgroundEffect != null) backgroundEffect.freeze = isPaused;
            burningEffect.freeze = isPaused;
        }
    }
}

/// <summary>
/// Base event carrying the food config. The selected and deselected subclasses add nothing, so
/// listeners tell them apart by type.
/// </summary>
public class FoodPresenterEvent : GameEvent
{
    public readonly FoodConfig food;

    public FoodPresenterEvent(FoodConfig food)
    {
        this.food = food;
    }
}

public class FoodSelectedEvent : FoodPresenterEvent
{
    public FoodSelectedEvent(FoodConfig food) : base(food)
    {
    }
}

public class FoodDeselectedEvent : FoodPresenterEvent
{
    public FoodDeselectedEvent(FoodConfig food) : base(food)
    {
    }
}
