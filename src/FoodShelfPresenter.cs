/*
 * Holds one cooked food on a kitchen shelf or, when isTrash is set, takes food in and destroys it,
 * raising a FoodTrashedEvent for each item. Start registers this presenter with the
 * TrashController that KitchenPresenter creates, and subscribes to that controller's ready signal
 * to fire onIndicate or onCancel. Level conditions from State_InGame.conditionObserver are read
 * once at Start: a no-trash condition turns the container off, and a waste penalty can show a
 * waste counter. When a food is selected, a tap sends it here and a coroutine adds it once it
 * arrives; with nothing selected, a tap plays the tap animation and passes the click to the
 * TrashController. Every animation plays on Spine track 0, so each new one replaces the one
 * before.
 */
using System.Collections.Generic;
using LorviRa.Game.Gameplay;
using TelreTro;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Each Shelf/TrashBin represent one position inside kitchen to store food that is not assisiated with any particular food container (like a plate of a customer)
/// This includes both states in which food can be placed
/// </summary>
public class FoodShelfPresenter : FoodContainerPresenter
{
    public SkeletonGraphic skeletonGraphic;
    [SpineAnimation(dataField = "skeletonGraphic")]
    public string idleAnimationName = string.Empty;
    [SpineAnimation(dataField = "skeletonGraphic")]
    public string glowAnimationName = string.Empty;
    [SpineAnimation(dataField = "skeletonGraphic")]
    public string tapAnimationName = string.Empty;
    [SpineAnimation(dataField = "skeletonGraphic")]
    public string openingDoorAnimationName;
    [SpineAnimation(dataField = "skeletonGraphic")]
    public string openedDoorAnimationName;
    [SpineAnimation(dataField = "skeletonGraphic")]
    public string closeDoorAnimationName;
    [SpineAnimation(dataField = "skeletonGraphic")]
    public string workingAnimationName = string.Empty;
    /// <summary>
    /// Defaults to true, so AddFood destroys each food it takes in unless this is cleared in the
    /// inspector.
    /// </summary>
    public bool isTrash = true;
    [Space(10f)]
    public RectTransform wasteCounter;
    public LocalText totalWaste;
    public LocalText wasteNumber;

    [Header("Sounds")]
    public FMODUnity.StudioEventEmitter inputEventEmitter;
    public FMODUnity.StudioEventEmitter activeEventEmitter;
    public FMODUnity.StudioEventEmitter finishEventEmitter;
    public FMODUnity.StudioEventEmitter generalInputEventEmitter;
    public FMODUnity.StudioEventEmitter generalFinishEventEmitter;

    private bool isWastePenaltyActive;
    private bool isWastePenaltyLoseActive;
    /// <summary>
    /// When set, CanAccept refuses everything and AddFood returns before doing anything.
    /// </summary>
    private bool isNoTrashActive;
    /// <summary>
    /// The single food kept when this is not a trash bin; while it is set, CanAccept refuses all
    /// other food, and only RemoveFood with that same food clears it.
    /// </summary>
    private FoodPresenter currentFood;
    private TrashController trashController;

    public UnityEvent onIndicate;
    public UnityEvent onCancel;

    public override Vector2 foodPosition
    {
        get
        {
            // Shelf local position plus the holder's anchored offset; a shelf at (100, 50) with
            // the holder at (0, 20) gives (100, 70). OnClick moves food to this point and
            // WaitForFood compares against it.
            return (Vector2)rectTransform.localPosition + foodHolder.anchoredPosition;
        }
    }

    /// <summary>
    /// TrashController is found rather than created here, so this relies on KitchenPresenter.Awake
    /// having registered it before this Start runs.
    /// </summary>
    public void Start()
    {
        SetAnimationToIdle();
        InitializeMechanicTweaks();
        trashController = ServiceLocator.Find<TrashController>();
        trashController.SetTrash(this);
        trashController.AddOnReadyTrashListener(TrashIndicator);
    }

    private void InitializeMechanicTweaks()
    {
        // With no condition observer, no tweak applies and every flag stays false.
        if (State_InGame.conditionObserver == null)
            return;
        if (State_InGame.conditionObserver.IsNoTrashActive())
        {
            isNoTrashActive = true;
        }
        var wastePenalty = State_InGame.conditionObserver.WastePenaltySetup();
        // A null setup means there is no waste penalty; a no-trash flag set just above still stays
        // in effect.
        if (wastePenalty == null)
            return;
        isWastePenaltyActive = true;
        // The waste counter is shown only when the penalty is a WinningCondition; other effects only set
        // the active flag.
        if (wastePenalty.effect == ConditionConfig.Effect.WinningCondition)
        {
            // The counter starts at zero, and the total label shows maxWasteUnit, which is also
            // copied into the observer's maxWastePenaltyMultiplier.
            wasteNumber.SetFormatetText(0);
            wasteCounter.gameObject.SetActive(true);
            isWastePenaltyLoseActive = true;
            State_InGame.conditionObserver.maxWastePenaltyMultiplier = wastePenalty.As<WastePenalty>().maxWasteUnit;
            totalWaste.SetText($"{wastePenalty.As<WastePenalty>().maxWasteUnit}");
        }
    }

    /// <summary>
    /// The checks run in this order: nothing already held, food not null, no-trash off, food not
    /// raw. Burnt food then passes even if it is not in acceptTypes. Otherwise an empty acceptTypes
    /// list takes any non-raw food, and a non-empty one takes only configs it lists. For example,
    /// with acceptTypes = [X], a burnt Y is accepted and a fresh Y is refused.
    /// </summary>
    public override bool CanAccept(FoodPresenter food)
    {
        if (currentFood != null)
            return false;
        if (food == null)
            return false;
        if (isNoTrashActive)
            return false;
        if (food.data.state == FoodConfig.State.Raw)
            return false;
        if (food.IsBurnt)
            return true;
        if (acceptTypes.Count > 0)
            return acceptTypes.Contains(food.data);
        return true;
    }

    /// <summary>
    /// Matched against food.data with Contains; left empty, it puts no limit on type.
    /// </summary>
    public List<FoodConfig> acceptTypes = new List<FoodConfig>();
    /// <summary>
    /// Does not call CanAccept, so callers must check first; only the no-trash flag is tested again
    /// here. The input sound plays only if the emitter is set and its event has content.
    /// </summary>
    public override void AddFood(FoodPresenter food)
    {
        if (isNoTrashActive)
            return;
        base.AddFood(food);
        SetAnimationToWorking();
        if (inputEventEmitter != null && inputEventEmitter.Event.HasContent())
            inputEventEmitter.Play();
        // Trash returns before currentFood is set, so a bin never becomes occupied and can keep
        // taking food.
        if (isTrash)
        {
            ServiceLocator.Find<EventManager>().Propagate(new FoodTrashedEvent(food.data), this);
            Destroy(food.gameObject);
            return;
        }
        currentFood = food;
    }

    /// <summary>
    /// currentFood is cleared only when the removed food is the one held here.
    /// </summary>
    public override void RemoveFood(FoodPresenter food)
    {
        base.RemoveFood(food);
        if (currentFood == food)
            currentFood = null;
    }

    public void SetAnimationToWorking()
    {
        if (skeletonGraphic != null && !workingAnimationName.IsNullOrEmpty())
        {
            // Played once and not looped; when it completes, the shelf goes back to idle. Nothing
            // plays if skeletonGraphic or the name is missing.
            skeletonGraphic.AnimationState.SetAnimation(0, workingAnimationName, false).Complete += (trackEntry) =>
            {
                if (trackEntry.Animation.Name == workingAnimationName)
                    SetAnimationToIdle();
            };
        }
    }

    public void SetAnimationToIdle()
    {
        if (skeletonGraphic != null)
        {
            // With no idle name, track 0 is cleared to an empty animation with zero mix time
            // instead.
            if (idleAnimationName.IsNullOrEmpty())
            {
                skeletonGraphic.AnimationState.SetEmptyAnimation(0, 0);
            }
            else if (skeletonGraphic.AnimationState != null)
                skeletonGraphic.AnimationState.SetAnimation(0, idleAnimationName, true);
        }
    }

    /// <summary>
    /// Glow loops until a call with false goes back to idle; if no glow name is set, turning glow
    /// on changes nothing.
    /// </summary>
    public override void SetAnimationToGlow(bool isGlowing)
    {
        if (isGlowing)
        {
            if (skeletonGraphic != null && !glowAnimationName.IsNullOrEmpty())
                skeletonGraphic.AnimationState.SetAnimation(0, glowAnimationName, true);
        }
        else
        {
            SetAnimationToIdle();
        }
    }

    /// <summary>
    /// If the selected food is accepted, it is sent to foodPosition, and a ConvertorPresenter owner
    /// has its serve plate turned off. If it is refused, the selection is only cleared.
    /// </summary>
    public void OnClick()
    {
        if (KitchenManager.CurrentSelectedFood != null)
        {
            if (CanAccept(KitchenManager.CurrentSelectedFood))
            {
                KitchenManager.CurrentSelectedFood.SetPosition(foodPosition);
                if (KitchenManager.CurrentSelectedFood.owner != null && KitchenManager.CurrentSelectedFood.owner.IsTypeOf<ConvertorPresenter>())
                {
                    KitchenManager.CurrentSelectedFood.owner.As<ConvertorPresenter>().SetServePlate(false);
                }
                // The selection is cleared only after the food has been added, so the food stays
                // selected while it moves.
                StartCoroutine(WaitForFood(KitchenManager.CurrentSelectedFood, delegate ()
                {
                    KitchenManager.CurrentSelectedFood = null;
                }));
            }
            else
            {
                KitchenManager.CurrentSelectedFood = null;
            }
        }
        else
        {
            skeletonGraphic.AnimationState.SetAnimation(0, tapAnimationName, false);
            trashController.OnClickTrash();
        }
    }

    /// <summary>
    /// A worked example of the end test: at 60 fps deltaTime is about 0.0167, so the food must be
    /// within about 0.13 units (the square root) of the target. When it is added, AddFood runs
    /// before the callback that clears the selection.
    /// </summary>
    System.Collections.IEnumerator WaitForFood(FoodPresenter food, System.Action callback)
    {
        // Waits until the squared distance to the target is under the frame's delta time, so the
        // finish radius scales with frame length. It also ends when the food is sent elsewhere.
        yield return new WaitUntil(() => food.blender.value != foodPosition || (food.rectTransform.anchoredPosition - foodPosition).sqrMagnitude < Time.deltaTime);
        // Not added when it went elsewhere, or when a second tap's coroutine already added it.
        if (food.blender.value != foodPosition || food.owner == this)
            yield break;
        AddFood(food);
        callback.Invoke();
    }

    /// <summary>
    /// The TrashController calls this through the listener added in Start: true fires onIndicate
    /// and false fires onCancel.
    /// </summary>
    void TrashIndicator(bool isConvertorSelected)
    {
        if (isConvertorSelected)
            onIndicate.Invoke();
        else
            onCancel.Invoke();
    }

    public void OpenTrashBinDoor()
    {
        // Plays the opening animation once; each call subscribes the handler to the new track
        // entry.
        skeletonGraphic.AnimationState.SetAnimation(0, openingDoorAnimationName, false).Complete += FoodShelfPresenter_Complete;


    }

    private void FoodShelfPresenter_Complete(Spine.TrackEntry trackEntry)
    {
        // Only completion of the opening animation moves to the opened pose, which is played once
        // and not looped.
        if (trackEntry.Animation.Name == openingDoorAnimationName)
            skeletonGraphic.AnimationState.SetAnimation(0, openedDoorAnimationName, false);
    }

    public void CloseTrashBinDoor()
    {
        // Plays the closing animation once, replacing whatever is on track 0.
        skeletonGraphic.AnimationState.SetAnimation(0, closeDoorAnimationName, false);
    }
}
