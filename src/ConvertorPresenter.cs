/*
 * Runs one kitchen appliance on screen. A tapped, selected food flies to the appliance, and
 * WaitForFood hands it to AddFood. PrepareAddedFood records its data in currentFoods and looks up
 * a recipe match, then shows one choice button per output. A choice calls ConvertFoods, which sets
 * the converting flag that UpdateTime advances each tick until it spawns the result food at
 * servePosition. UpdateTime also runs the over-cook timer that burns an uncollected result, and a
 * Normal→Dragging→Drop drag cycle that can dump the inputs on a trash shelf. Objects tagged
 * "Serve" skip the timer and door animations, and serve a matched output at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FMODUnity;
using LorviRa;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Game.Gameplay;
using TelreTro;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// As an Updatable it is registered with the TimeManager in Setup and ticked through UpdateTime. As
/// an EventListener it gets OnEvent for pause changes.
/// </summary>
public class ConvertorPresenter : FoodContainerPresenter, Updatable, EventListener
{
    /// <summary>
    /// Parent under which Setup creates the single ConvertorTimerPresenter instance.
    /// </summary>
    [Space(10)]
    public Transform convertorTimerPresenterContainer; 
    public RectTransform serveHolder;
    /// <summary>
    /// When true, CanAccept takes any non-burnt food while idle, and the flag is also passed to
    /// KitchenManager.FindMatchList.
    /// </summary>
    public bool acceptAny;
    public RectTransform displayContent;
    public Image displayContentContainer;
    /// <summary>
    /// Icon size and the ellipse used by GetNextItemPosition. Angles are in radians, so the offset
    /// -1.57 (about -π/2) puts the first item straight below the pivot.
    /// </summary>
    public float displayContentSize = 40;
    public float displayContentHorizontalRadius = 60;
    public float displayContentVerticalRadius = 40;
    public float displayContentAngle = 0.52f;
    public float displayContentAngleOffset = -1.57f;
    public Vector3 displayContentPivot = new Vector3(0.5f, 0.5f, 1);
    [Space(10)]
    public RectTransform displayResult;
    public Image resultChoiceContainerBackground;
    /// <summary>
    /// Arc used by PrepareAddedFood to place the recipe choice buttons: displayResultAngle is the
    /// spacing between buttons, and displayResultPivot shifts the whole arc.
    /// </summary>
    public float displayResultSize = 50;
    public float displayResultRadius = 100;
    public float displayResultAngle = 0.5f;
    public float displayResultAngleOffset = 1.08f;
    public Vector3 displayResultPivot = Vector3.down * 92;
    [Space(10)]
    public GameObject servePlate;
    public Image serveFoodReady;
    public Image serveFoodBurnt;
    [Space(10)]
    public SkeletonGraphic skeletonGraphic;
    public SkeletonGraphic serveEffect;
    public Sprite spoiledFoodImage;
    public string serveEffectName = string.Empty;
    public string idleAnimationName = string.Empty;
    public string glowAnimationName = string.Empty;
    public string tapAnimationName = string.Empty;
    public string workingAnimation = string.Empty;
    public string openDoorAnimation = string.Empty;
    public string closeDoorAnimation = string.Empty;
    public float foodImageScale = 1.0f;
    [Header("Sound")]
    [SerializeField] private StudioEventEmitter inputEventemitter;
    [SerializeField] private StudioEventEmitter activeEventEmitter;
    [SerializeField] private StudioEventEmitter finishEventEmitter;
    [SerializeField] private StudioEventEmitter generalInputEventEmitter;
    [SerializeField] private StudioEventEmitter generalFinishEventEmitter;
    /// <summary>
    /// Each position adds the parent's local position, this anchored position and the holder's
    /// anchored offset, giving a point in the space of Parent.
    /// </summary>
    public override Vector2   foodPosition {get {return (Vector2)parentRectTransform.localPosition + rectTransform.anchoredPosition + foodHolder.anchoredPosition;   }}
    public Vector2 servePosition    {get {return (Vector2)parentRectTransform.localPosition + rectTransform.anchoredPosition + serveHolder.anchoredPosition;  }}
    [HideInInspector] public Vector2 handlePosition {get { return (Vector2)parentRectTransform.localPosition + handle.position; }}
    public ConvertorConfig  convertorRef    {get {return convertorData.convertorRef;}}
    public RectTransform    Parent          {get { return parentRectTransform.parent.AsRectTransform(); }}
    /// <summary>
    /// Assigned and set up in Setup; gives the recipe config, spoil times and accept rules.
    /// </summary>
    [HideInInspector] public ConvertorData  convertorData;
	/// <summary>
	/// Cooked output sitting on this convertor. While it is non-null, dragging is blocked and
	/// CanAccept counts it as an ingredient.
	/// </summary>
	[Header("Debug Info:")] public FoodPresenter  result;
	/// <summary>
	/// Recipe matched by currentFoods; null after Reset, EmptyConvertor or a failed match.
	/// </summary>
	private ConvertorConfig.MatchList currentMatch;
	public List<FoodConfig>  currentFoods = new List<FoodConfig>(10);
    private ConvertorTimerPresenter convertorTimer;
	/// <summary>
	/// Elapsed conversion time, already scaled by convertorTimeModifier.
	/// </summary>
	public float convertTime;
	private bool converting;
    private float convertorTimeModifier = 1.0f;
    /// <summary>
    /// Either 1 or 0 (SetInstantConvert). It multiplies the finish threshold, so 0 makes the next
    /// UpdateTime finish the conversion.
    /// </summary>
    private float instantConvert = 1f;
    // OVER COOK PROPERTIES
    public float overCookTime;
    private float overCookTimer = 0f;
    private bool overCooking = false;
    // MECHANICS
    private bool isOverCookEnabled = false;
    private bool isNoBurnActive = false;
    private bool isActiveConvertorComboEnabled = false;
    private int activeConvertorComboMinActive = 1;
    private bool isConvertorInstantFinishEnabled = false;
    /// <summary>
    /// One-shot multiplier: the timer callback sets it to 0, and UpdateTime puts it back to 1 when
    /// it finishes the conversion.
    /// </summary>
    private float convertorInstantFinish = 1f;
    private UnityEvent convertorActivated = new UnityEvent();
    private UnityEvent convertorFinished = new UnityEvent();
    // :DRAG STUFF
    public UIDragable handle;
    [HideInInspector]
    public int initSiblingIndex;
    /// <summary>
    /// Moves Normal → Dragging → Drop → Normal across UpdateTime calls. ConvertFoods does nothing
    /// unless it is Normal.
    /// </summary>
    private UIDragState dragstate;
    // trash
    private TrashController trashController;
    private GameObject forbiddenSign;
    /// <summary>
    /// Smooths the convertor's anchored position toward blender.value; UpdateTime copies
    /// blender.current to the RectTransform and to the result food.
    /// </summary>
    private BlenderVector2 blender = new BlenderVector2(0, 0, 20);
    /// <summary>
    /// Rest position captured in Setup; restored as the blender target after a drop.
    /// </summary>
    private Vector2 initPosition = Vector2.zero;
    private Vector3 tempVector = Vector3.zero;
    /// <summary>
    /// Index into currentMatch.outputs chosen by ConvertFoods; read by the timer and by UpdateTime
    /// when the output is created.
    /// </summary>
    int resultIndex;

    /// <summary>
    /// Refuses everything while converting or when the food is burnt.
    /// </summary>
    public override bool CanAccept(FoodPresenter food)
    {
        if (converting || food.IsBurnt)
        {
            return false;
        }
        if (acceptAny)
        {
            return true;
        }
        // A waiting result will be fed back in as an input by AddFood, so it joins a copy of
        // currentFoods for the check; currentFoods itself stays unchanged.
        if (result != null)
        {
            List<FoodConfig> foods = new List<FoodConfig>(currentFoods);
            foods.Add(result.data);
            return convertorData.CanAccept(food.data, foods);
        }
        return convertorData.CanAccept(food.data, currentFoods);
    }

    public void Setup(ConvertorData convertorData)
    {
        // Serve convertors tick on the general gameplay channel, and all others tick on the
        // secondary channel.
        if (tag == "Serve")
        {
            ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.generalGameplayTimeChannel);
        }
        else
        {
            ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.secondaryTimeChannel);
        }
        ServiceLocator.Find<EventManager>().Register(this);
        // Sibling index saved so the Drop step in UpdateTime can put the convertor back in its
        // original draw order.
        initSiblingIndex = parentRectTransform.GetSiblingIndex();
        this.convertorData = convertorData;
        this.convertorData.Setup();
        skeletonGraphic = GetComponentInChildren<SkeletonGraphic>();
        SetConvertorArtAsset();
        // Seeds the blender at the current position and stores it as initPosition in one step.
        blender.Setup(initPosition = rectTransform.anchoredPosition);
        handle = GetComponent<UIDragable>();
        handle.freezed = true;
        SetServePlate(false);
        // The timer instance is created only once, so calling Setup again reuses it.
        if (convertorTimer == null)
        {
            convertorTimer = Instantiate(Base.gameManager.CurrentState.As<State_InGame>().convertorTimerPresenterPrefab, convertorTimerPresenterContainer, false);
        }
        convertorTimer.gameObject.SetActive(false);
        // Mechanics are read before Reset, which also clears the display and propagates a
        // ConverterFinishedEvent even on first setup.
        InitializeMechanicTweaks();
        Reset();
        trashController = ServiceLocator.Find<TrashController>();
    }

    protected override void InternalOnDestroy()
    {
        // Pauses the looping active sound before unregistering from time and event services.
        UpdateConvertorSoundStatus(true);
        ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
        ServiceLocator.Find<EventManager>().UnRegister(this);
    }

    private void SetConvertorArtAsset()
    {
        // Art comes from state 1 of the equipped item, or the default; Clear and Initialize(true)
        // rebuild the skeleton with the new data.
        skeletonGraphic.skeletonDataAsset = convertorData.CurrentEquipedItemOrDefault().artAssetState_1.artAsset;
        skeletonGraphic.material = convertorData.CurrentEquipedItemOrDefault().artAssetState_1.skeletonMaterial;
        skeletonGraphic.Clear();
        skeletonGraphic.Initialize(true);
    }

    /// <summary>
    /// Only the active (looping) emitter is paused or resumed; the other emitters are left alone.
    /// </summary>
    private void UpdateConvertorSoundStatus(bool isPaused)
    {
        if (isPaused)
        {
            if (activeEventEmitter != null && activeEventEmitter.Event.HasContent())
            {
                activeEventEmitter.EventInstance.setPaused(true);
            }
        }
        else
        {
            if (activeEventEmitter != null && activeEventEmitter.Event.HasContent())
            {
                activeEventEmitter.EventInstance.setPaused(false);
            }
        }
    }

    /// <summary>
    /// Flags are only ever switched on here. With no conditionObserver, all mechanics keep their
    /// defaults: no over-cook, no combo, no instant finish.
    /// </summary>
    private void InitializeMechanicTweaks()
    {
        if (State_InGame.conditionObserver == null)
        {
            return;
        }
        ConditionConfig activeConvertorCombo = State_InGame.conditionObserver.GetActiveConvertorComboCondition();
        if (activeConvertorCombo != null) 
        {
            isActiveConvertorComboEnabled = true;
            activeConvertorComboMinActive = activeConvertorCombo.As<ActiveConvertorCombo>().minActive;
        }
        if (State_InGame.conditionObserver.IsConvertorInstantfinishActive()) 
        {
            isConvertorInstantFinishEnabled = true;
        }
        if (State_InGame.conditionObserver.IsOverCookingActive()) 
        {
            isOverCookEnabled = true;
        }

    }
    /// <summary>
    /// With a food selected, the tap is an input attempt. Without one, an idle convertor opens the
    /// trash menu, even when a result is waiting.
    /// </summary>
    public void OnClick()
    {
        if (KitchenManager.CurrentSelectedFood != null)
        {
            if (CanAccept(KitchenManager.CurrentSelectedFood))
            {
                // Accept current food to be added
                KitchenManager.CurrentSelectedFood.SetPosition(foodPosition);
                // if owner of the food is also a convertor, hide its serve plate
                if (KitchenManager.CurrentSelectedFood.owner != null) 
                {
					if (KitchenManager.CurrentSelectedFood.owner.IsTypeOf<ConvertorPresenter>())
					{
						KitchenManager.CurrentSelectedFood.owner.As<ConvertorPresenter>().SetServePlate(false);
					}
				}
                // The selection is cleared only once the food is actually added; if the food is
                // redirected first, the coroutine ends without calling back.
                StartCoroutine(WaitForFood(KitchenManager.CurrentSelectedFood, () => { KitchenManager.CurrentSelectedFood = null; }));
            }
            else
            {
                // A rejected food is deselected and the forbidden sign plays.
                KitchenManager.CurrentSelectedFood = null;
                ShowForbiddenSign();
            }
        }
        else if (!converting)
        {
            // OPEN TRASH MENU
            trashController.OnClickConvertor(this);
        }
        Tutorial.Check(Tutorial.ConditionType.Tap, convertorRef, Base.gameManager.TutorialSequenceNumber);
        AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenTap, gameObject.name, null, null, null);
    }

    /// <summary>
    /// Grows the input display to full size; CancelTrash and EmptyConvertor shrink it back to 0.5.
    /// </summary>
    public void ReadyToEmpty()
    {
        displayContent.DOScale(1f, 0.3f);
    }

    /// <summary>
    /// Drops the inputs only; converting and result are untouched. The event is propagated before
    /// currentFoods is cleared.
    /// </summary>
    public void EmptyConvertor()
    {
        ServiceLocator.Find<EventManager>().Propagate(new ConverterInputsTrashedEvent(currentFoods), this);
        currentFoods.Clear();
        currentMatch = null;
        // Input icons are removed only after the shrink tween finishes, but the choice buttons go
        // at once.
        displayContent.DOScale(0.5f, 0.1f).OnComplete(() =>
        {
            displayContent.RemoveChildren();
            displayContent.gameObject.SetActive(false);
        });
        if (displayResult)
        {
            displayResult.RemoveChildren();
            displayResult.gameObject.SetActive(false);
        }
    }

    public void CancelTrash()
    {
        displayContent.DOScale(0.5f, 0.1f);
    }

    private IEnumerator WaitForFood(FoodPresenter food, Action callback)
    {
        // Waits until the food has nearly arrived at foodPosition. The threshold is the squared
        // distance compared against this frame's deltaTime, so at 60 fps the food must be within
        // about 0.13 units. It also ends when the food is sent elsewhere meanwhile.
        yield return new WaitUntil(() => {return food.blender.value != foodPosition || (food.rectTransform.anchoredPosition - foodPosition).sqrMagnitude < Time.deltaTime;});
        // Not added when it went elsewhere, or when a second tap's coroutine already added it.
        if (food.blender.value != foodPosition || food.owner == this)
        {
            yield break;
        }
        AddFood(food);
        callback();
    }

    /// <summary>
    /// Analytics send the food's English name, or an empty string when the food has no data.
    /// </summary>
    public override void AddFood(FoodPresenter food)
    {
        base.AddFood(food);
        if (tag == "Serve") {
            AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenServe, gameObject.name, null, food.data != null ? food.data.displayName_en : string.Empty, convertorData.convertorRef.name);
        } else {
			AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenConverter, gameObject.name, null, food.data != null ? food.data.displayName_en : string.Empty, convertorData.convertorRef.name);
        }
        PlayInputSound();
        // Serve convertors have no door, so only other convertors play the open animation.
        if (tag != "Serve")
        {
            OpenDoorAnimation();
        }
        PrepareAddedFood(food);
        // A waiting result becomes a second input after the new food. For example, tapping food Y
        // onto a convertor holding result X records [..., Y, X] and matches recipes again. The
        // serve plate is then hidden.
        if (result != null && tag != "Serve")
        {
            FoodPresenter nextInput = result;
            // PUT COOKED FOOD AS INPUT
            base.AddFood(nextInput);
            // PROCEED INSERTED FOOD 
            PrepareAddedFood(nextInput);
            SetServePlate(false);
        }
        // Propagated after both inputs are prepared, with the data of the tapped food only.
        ServiceLocator.Find<EventManager>().Propagate(new ConverterInputAddedEvent(food.data, convertorData), this);
    }

    private void PrepareAddedFood(FoodPresenter food)
    {
        // Raising this object and the result keeps the new icons and the output drawn above
        // neighbouring convertors.
        base.transform.SetAsLastSibling();
        if(result)
        {
            result.transform.SetAsLastSibling();
        }
        // Old choices are cleared because the match is recomputed from the grown input list.
        if (displayResult)
        {
            displayResult.RemoveChildren();
            displayResult.gameObject.SetActive(false);
        }
        currentFoods.Add(food.data);
        AddFoodToDisplayContent(food);
        currentMatch = KitchenManager.FindMatchList(convertorRef, currentFoods, acceptAny);
        // With no match, the presenter is destroyed, but its data stays in currentFoods and its
        // icon stays shown, so the next input is matched against the longer list.
        if (currentMatch == null)
        {
            Destroy(food.gameObject);
            return; 
        }
        // Serve convertors skip the choice step and serve output 0 right away.
        if (currentMatch.outputs.Count > 0 && tag == "Serve")
        {
            Destroy(food.gameObject);
            ServeFood(0);
            return;
        }
        

        if (displayResult && resultChoiceContainerBackground != null)
        {
            SetChoiceContainerBackground();
        }
        // Angles, with the defaults (spacing 0.5, offset 1.08, radius 100, pivot y -92): one
        // output uses 1.58 rad, which lands at about (-1, 8). Two outputs use 1.08 and 2.08,
        // landing at about (47, -4) and (-49, -5). Three or more are spaced by 0.5 starting at
        // 1.08.
        for (int i = 0; displayResult && i < currentMatch.outputs.Count; i++)
        {
            displayResult.gameObject.SetActive(true);
            float angle = 0;
            if (currentMatch.outputs.Count == 1) {
                angle = (displayResultAngle) + displayResultAngleOffset;
            } else if (currentMatch.outputs.Count == 2) {
                angle = (i * displayResultAngle * 2) + displayResultAngleOffset;
            } else {
                angle = (i * displayResultAngle) + displayResultAngleOffset;
            }
            tempVector.Set(displayResultRadius * Mathf.Cos(angle), displayResultRadius * Mathf.Sin(angle), 0);
            // Each button's callback passes its own index to ConvertFoods.
            Base.gameManager.inGameConvertorChoice.Clone<InGameConvertorChoice>(displayResult, false).Setup(i, displayResultSize, currentMatch.outputs[i].image, (int index) => ConvertFoods(index)).rectTransform.anchoredPosition3D = displayResultPivot + tempVector;
        }
        Tutorial.Check(Tutorial.ConditionType.ConvertorIsReady, food.data, Base.gameManager.TutorialSequenceNumber);
        // Only the food's data is kept; the presenter object is destroyed once its icon is shown.
        Destroy(food.gameObject);
    }

    /// <summary>
    /// Picks the background sprite by output count. With one output and no sprite assigned, the
    /// image is made transparent; zero outputs leave the sprite as it was.
    /// </summary>
    void SetChoiceContainerBackground()
    {
        resultChoiceContainerBackground.color = Color.white;
        if (currentMatch.outputs.Count == 1) 
        {
            resultChoiceContainerBackground.sprite = Base.gameManager.inGameConvertorChoice.choiceContainerBackgroundOne;
            if (resultChoiceContainerBackground.sprite == null) 
            {
                resultChoiceContainerBackground.color = Color.clear;
            }
        }
        else if (currentMatch.outputs.Count == 2) 
        {
            resultChoiceContainerBackground.sprite = Base.gameManager.inGameConvertorChoice.choiceContainerBackgroundTwo;
        }
        else if (currentMatch.outputs.Count >= 3) 
        {
            resultChoiceContainerBackground.sprite = Base.gameManager.inGameConvertorChoice.choiceContainerBackgroundThree;
        }
        resultChoiceContainerBackground.SetNativeSize();
    }
    
    private void AddFoodToDisplayContent(FoodPresenter food)
    {
        SetContentContainer();
        InGameConvertorDisplayContent inGameConvertorDisplayContentItem = Base.gameManager.inGameConvertorDisplayContentItem.Clone<InGameConvertorDisplayContent>(displayContent, false).Setup(food.data.image, displayContentSize);
    }

    /// <summary>
    /// The width counts the icon about to be added: with 2 icons already shown, the width becomes 3
    /// × 57 = 171.
    /// </summary>
    private void SetContentContainer()
    {
        int count = displayContent.childCount + 1;
        displayContentContainer.rectTransform.SetAnchordWidth(count * 57);
        displayContent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Alternates icons left and right of the offset angle, using the current child count. With
    /// defaults, count 1 is straight down, count 2 is at -2.09 rad ≈ (-30, -35), and count 3 is at
    /// -1.05 rad ≈ (30, -35), each plus the pivot. Counts outside 1–5 keep angle 0, which places
    /// the icon at (60, 0).
    /// </summary>
    private Vector3 GetNextItemPosition()
    {
        Vector3 nextPosition = Vector3.zero;
        float angle = 0;
        if (displayContent.childCount == 1) {
            angle = displayContentAngleOffset;
        }
        if (displayContent.childCount == 2) {
            angle = (-1 * displayContentAngle) + displayContentAngleOffset;
        }
        if (displayContent.childCount == 3) {
            angle = (displayContentAngle) + displayContentAngleOffset;
        }
        if (displayContent.childCount == 4) {
            angle = (-2 * displayContentAngle) + displayContentAngleOffset;
        }
        if (displayContent.childCount == 5) {
            angle = (2 * displayContentAngle) + displayContentAngleOffset;
        }
        nextPosition = new Vector3(displayContentHorizontalRadius * Mathf.Cos(angle), displayContentVerticalRadius * Mathf.Sin(angle), 0);
        return nextPosition + displayContentPivot;
    }

    /// <summary>
    /// Only removing the waiting result stops over-cooking, hides the timer and raises
    /// ConverterOutputRemovedEvent.
    /// </summary>
    public override void RemoveFood(FoodPresenter food)
    {
        base.RemoveFood(food);
        if (result == food)
        {
            result = null;
            StopOverCooking();
            convertorTimer.gameObject.SetActive(false);
            ServiceLocator.Find<EventManager>().Propagate(new ConverterOutputRemovedEvent(food.data, convertorData), this);
        }
    }

    public void ConvertFoods(int index)
    {
        // Ignored mid-drag and when nothing matched, so a choice tapped during a drag is lost.
        if (currentMatch == null || dragstate != UIDragState.Normal)
            return;
        if (displayResult)
        {
            displayResult.RemoveChildren();
            displayResult.gameObject.SetActive(false);
        }


        resultIndex = index;
        converting = true;
        StartConvertorTimer();
        displayContent.RemoveChildren();
        displayContent.gameObject.SetActive(false);
        // The combo and the door only apply to non-Serve convertors.
        if (tag != "Serve") 
        {
			IncreaseActiveConvertorCombo();
            CloseDoorAnimation();
		}
        SetAnimationToWorking();
        PlayActiveSound();
        ServiceLocator.Find<EventManager>().Propagate(new ConverterActivatedEvent(convertorData), this);
        AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenConvert, currentMatch.outputs[index].displayName_en, "Convert", null, convertorData.convertorRef.name);

        Tutorial.Check(Tutorial.ConditionType.ConvertorStarted, currentMatch.outputs[resultIndex], Base.gameManager.TutorialSequenceNumber);
    }

    /// <summary>
    /// Used by Serve convertors: the output appears at servePosition, owned by this convertor.
    /// Reset clears the inputs but keeps result, and the plate then shows the ready image.
    /// </summary>
    private void ServeFood(int index)
    {
        result = KitchenManager.CreateInGameFood(currentMatch.outputs[index], servePosition, false);
        result.owner = this;
        Reset();
        SetServePlate(true, false);
    }

    /// <summary>
    /// The timer receives the output, the recipe time, the output's spoil time, whether burning
    /// applies (over-cook on and no-burn off), and the instant-finish flag. Its callback zeroes
    /// convertorInstantFinish so that the next UpdateTime completes the conversion.
    /// </summary>
    private void StartConvertorTimer()
    {
        // no need to start timer if you are a serve
        if (tag == "Serve") { return; }

        convertorTimer.gameObject.SetActive(true);
        convertorTimer.Setup(this,currentMatch.outputs[resultIndex], currentMatch.convertTime, convertorData.GetFoodSpoilTime(currentMatch.outputs[resultIndex]), (isOverCookEnabled && !isNoBurnActive), isConvertorInstantFinishEnabled, () => {
            convertorInstantFinish = 0f;
        });
    }

    /// <summary>
    /// Needs result to be set already; the spoil time comes from the config for that output.
    /// </summary>
    public void InitializeOverCooking() 
    {
        if (!isOverCookEnabled || isNoBurnActive )
        {
            return;
        }
        overCookTime = convertorData.GetFoodSpoilTime(result.data);
        overCookTimer = 0;
        overCooking = true;
    }

    public void StopOverCooking() 
    {
        overCooking = false;
        overCookTime = 0;
        overCookTimer = 0;
    }

    public void SetNoBurnActive(bool isActivated)
    {
        isNoBurnActive = isActivated;
    }

    public void SetInstantConvert(bool isActivated)
    {
        instantConvert = isActivated ? 0f : 1f;
    }

	/// <summary>
	/// The counter lives on the shared conditionObserver, so every convertor adds to it. It goes up
	/// when a conversion starts and down when UpdateTime finishes one. The peak is tracked, and the
	/// combo presenter appears only at or above minActive.
	/// </summary>
	private void IncreaseActiveConvertorCombo() {
        if (!isActiveConvertorComboEnabled)
        {
            return;
        }
        State_InGame.conditionObserver.activeConvertorComboMultiplier++;
        State_InGame.conditionObserver.activeComboEvent.Invoke(State_InGame.conditionObserver.activeConvertorComboMultiplier);
        if (State_InGame.conditionObserver.activeConvertorComboMultiplier > State_InGame.conditionObserver.maxActiveConvertorComboMultiplier)
        {
            State_InGame.conditionObserver.maxActiveConvertorComboMultiplier = State_InGame.conditionObserver.activeConvertorComboMultiplier;
        }
        if (State_InGame.conditionObserver.activeConvertorComboMultiplier >= activeConvertorComboMinActive)
        {
            State_InGame.conditionObserver.activeComboPresenter.Setup(State_InGame.conditionObserver.activeConvertorComboMultiplier);
        }
    }

    public void DecreaseActiveConvertorCombo() {
        if (!isActiveConvertorComboEnabled)
        {
            return;
        }
        State_InGame.conditionObserver.activeConvertorComboMultiplier--;
        State_InGame.conditionObserver.activeComboEvent.Invoke(State_InGame.conditionObserver.activeConvertorComboMultiplier);
    }

    /// <summary>
    /// Clears the inputs, match and conversion state but keeps result, so a cooked output survives.
    /// Only Serve convertors hide the timer here; for others, the timer hides in RemoveFood.
    /// </summary>
    private void Reset()
    {
        converting = false;
        SetAnimationToIdle();
        convertTime = 0;
        currentFoods.Clear();
        currentMatch = null;
        if (tag == "Serve")
        {
            convertorTimer.gameObject.SetActive(false);
        }
        displayContent.RemoveChildren();
        displayContent.gameObject.SetActive(false);
        if (displayResult)
        {
            displayResult.RemoveChildren();
            displayResult.gameObject.SetActive(false);
        }
        ServiceLocator.Find<EventManager>().Propagate(new ConverterFinishedEvent(convertorData), this);
    }

    public void SetAnimationToWorking()
    {
        // The working animation loops on track 0, replacing whatever was playing.
        if (skeletonGraphic != null && !workingAnimation.IsNullOrEmpty()) {
            skeletonGraphic.AnimationState.SetAnimation(0, workingAnimation, true);
        }
    }

    public void SetAnimationToIdle()
    {
        if (skeletonGraphic != null) {
            // With no idle name, track 0 is cleared with zero mix duration.
            if (idleAnimationName.IsNullOrEmpty() == true) {
                skeletonGraphic.AnimationState.SetEmptyAnimation(0, 0);
            } else if (skeletonGraphic.AnimationState != null) {
                skeletonGraphic.AnimationState.SetAnimation(0, idleAnimationName, true);            
            }
        }
    }

    /// <summary>
    /// Turning the glow off falls back to idle rather than restoring the previous animation.
    /// </summary>
    public override void SetAnimationToGlow(bool isGlowing)
    {
        if (isGlowing) {
            if (skeletonGraphic != null && !glowAnimationName.IsNullOrEmpty()) {
                skeletonGraphic.AnimationState.SetAnimation(0, glowAnimationName, true);
            }
        } 
        else 
        {
            SetAnimationToIdle();
        }
    }

    /// <summary>
    /// Door animations play once and are not followed by another animation; the next SetAnimation
    /// call on track 0 replaces them.
    /// </summary>
    public void OpenDoorAnimation()
    {
        if (skeletonGraphic != null && !openDoorAnimation.IsNullOrEmpty()) {
            skeletonGraphic.AnimationState.SetAnimation(0, openDoorAnimation, false);
        }
    }

    public void CloseDoorAnimation()
    {
        if (skeletonGraphic != null && !closeDoorAnimation.IsNullOrEmpty()) {
            skeletonGraphic.AnimationState.SetAnimation(0, closeDoorAnimation, false);
        }
    }

    public void OnTapAnimation()
    {
        if (skeletonGraphic != null && !tapAnimationName.IsNullOrEmpty()) {
            skeletonGraphic.AnimationState.SetAnimation(0, tapAnimationName, false);
            // The tap animation is followed by the looping idle animation on the same track.
            skeletonGraphic.AnimationState.AddAnimation(0, idleAnimationName, true, 0f);
        }
    }

    private void PlayInputSound()
    {
        if (inputEventemitter != null && inputEventemitter.Event.HasContent()) 
        {
            inputEventemitter.Play();
        }
        if (generalInputEventEmitter != null && generalInputEventEmitter.Event.HasContent()) 
        {
            generalInputEventEmitter.Play();
        }
    }

    private void PlayActiveSound()
    {
        if (activeEventEmitter != null && activeEventEmitter.Event.HasContent()) 
        {
            activeEventEmitter.Play();
        }
    }

    /// <summary>
    /// "Meat" convertors keep the active sound running and set its "ToEnd" parameter; all others
    /// stop it, then play the finish sounds and the shared finish sound.
    /// </summary>
    private void PlayFinishSound()
    {
        if (tag == "Meat")
        { 
            activeEventEmitter.SetParameter("ToEnd", 1.0f);
        }
        else
        {
			if (activeEventEmitter != null && activeEventEmitter.Event.HasContent())
			{
				activeEventEmitter.Stop();
			}
			if (finishEventEmitter != null && finishEventEmitter.Event.HasContent())
			{
				finishEventEmitter.Play();
			}
            ServiceLocator.Find<GameSoundService>().PlayConvertorFinish();
		}

	}

    /// <summary>
    /// Toggles only the plate object; the other overload also chooses between the ready and burnt
    /// images and plays the serve effect.
    /// </summary>
    public void SetServePlate(bool isActivated)
    {
        if (servePlate != null)
        {
            servePlate.SetActive(isActivated);
        }
    }

    public void SetServePlate(bool isActivated, bool isBurnt)
    {
        if (servePlate != null)
        {
            if (!isActivated)
            {
                servePlate.SetActive(false);
            }
            else
            {
                // The ready/burnt swap happens only when both images are assigned; otherwise the
                // plate shows as it is.
                if (serveFoodReady != null && serveFoodBurnt != null) 
                {
                    if (isBurnt)
                    {
                        serveFoodReady.gameObject.SetActive(false);
                        serveFoodBurnt.gameObject.SetActive(true);
                    }
                    else 
                    {
                        serveFoodReady.gameObject.SetActive(true);
                        serveFoodBurnt.gameObject.SetActive(false);
                    }
                }
                servePlate.SetActive(true);
            }
        }
        // The effect plays on activation even when no plate is assigned.
        if (isActivated && serveEffect != null && !serveEffectName.IsNullOrEmpty())
        {
			serveEffect.AnimationState.SetAnimation(0, serveEffectName, false);
		}
    }

    private void PauseAnimation(bool isPaused) 
    {
        if (skeletonGraphic != null) 
        {
        // A time scale of 0 freezes the skeleton; 1 restores normal speed.
        skeletonGraphic.timeScale = isPaused ? 0 : 1f;
        }
    }

    /// <summary>
    /// Scales conversion speed: a modifier of 2 makes a 4-second recipe finish in 2 seconds.
    /// </summary>
    public void SetConvertorTimeModifier(float modifier)
    {
        convertorTimeModifier = modifier;
    }

    public void UpdateTime(float dt)
    {
        // While any food is selected, drag handling is skipped for this tick, but conversion and
        // over-cooking below still advance.
        if (KitchenManager.CurrentSelectedFood != null)
        {
            // DO NOT MOVE IF SELECTED FOOD
        }
        else if (handle.isDragging && !converting && result == null)
        {
            // On the first dragging tick, the convertor is raised to the top of the draw order.
            if (dragstate == UIDragState.Normal)
            {
                parentRectTransform.SetAsLastSibling();
                rectTransform.SetAsLastSibling();
                if (result)
                {
                    result.transform.SetAsLastSibling();
                }
                dragstate = UIDragState.Dragging;
            }
            // Over a trash shelf, the target snaps to the shelf's food position, converted into
            // this parent's local space; otherwise it follows the handle.
            FoodContainerPresenter foodContainer = FoodContainerPresenter.FindFoodContainer(handlePosition, x => x.IsTypeOf<FoodShelfPresenter>() && x.As<FoodShelfPresenter>().isTrash);
            if (foodContainer != null) {
                blender.value = foodContainer.foodPosition - (Vector2)parentRectTransform.localPosition;
            }
            else 
            {
                blender.value = handle.position;
            }
        }
        else if (dragstate == UIDragState.Dragging)
        {
            dragstate = UIDragState.Drop;
            if (!converting && result == null) {
                FoodContainerPresenter foodContainer = FoodContainerPresenter.FindFoodContainer(handlePosition, x => x.IsTypeOf<FoodShelfPresenter>() && x.As<FoodShelfPresenter>().isTrash);
                if (foodContainer != null)
                {
                    ServiceLocator.Find<EventManager>().Propagate(new ConverterInputsTrashedEvent(currentFoods), this);
					Reset();
				}
            }
        }
        else if (dragstate == UIDragState.Drop)
        {
            dragstate = UIDragState.Normal;
            blender.value = initPosition;
            parentRectTransform.SetSiblingIndex(initSiblingIndex);
        }
        if (converting)
        {
            convertTime += dt * convertorTimeModifier;
            // Finish threshold = recipe time × instantConvert × convertorInstantFinish. For
            // example, a 5-second recipe with modifier 1.5 at 60 fps adds about 0.025 per tick and
            // ends after about 200 ticks (3.3 s).
            if (convertTime >= currentMatch.convertTime * instantConvert * convertorInstantFinish)
            {
                if (convertorInstantFinish == 0) {
                    convertorInstantFinish = 1f;
                }
                convertorTimer.InstantConvert();
                // The result is created before Reset, because Reset leaves result alone and
                // InitializeOverCooking reads result.data.
                if (tag != "Serve")
                {
                    // generate food
                    result = KitchenManager.CreateInGameFood(currentMatch.outputs[resultIndex], servePosition, false);
                    result.owner = this;
                    
                    InitializeOverCooking();
                    DecreaseActiveConvertorCombo();
                    PlayFinishSound();
                    Reset();
                    OpenDoorAnimation();
                    Tutorial.Check(Tutorial.ConditionType.ConvertorFinished, result.data, Base.gameManager.TutorialSequenceNumber);
                }
                else
                {
                    result = KitchenManager.CreateInGameFood(currentMatch.outputs[resultIndex], servePosition, false);
                    result.owner = this;
                    Reset();
                    SetServePlate(true, false);
                }
            }
        }
        // Over-cooking uses raw dt, so convertorTimeModifier does not speed up burning. Once the
        // spoil time is reached, the result burns, the plate shows the burnt image and the timer
        // stops.
        if (overCooking) 
        {
            overCookTimer += dt;
            if (overCookTimer >= overCookTime)
            {
                result.BurnFood(spoiledFoodImage);
                SetServePlate(true, true);
                StopOverCooking();
                ServiceLocator.Find<EventManager>().Propagate(new FoodBurnedEvent(result.data), this);
				AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenFoodSpoiled, result.data.displayName_en, "food_spoil", null, null);
            }
        }
        // When the blender reports an update, the convertor moves to blender.current and a waiting
        // result is given the same target.
        if (blender.Update(dt))
        {
            rectTransform.anchoredPosition = blender.current;
            if (result)
            {
                result.blender.value = blender.current;
            }
        }
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        // Pause state is read from the secondary channel even for Serve convertors that tick on
        // the general channel; it freezes both the looping sound and the skeleton.
        if (evt is TimeChannelStateChangedEvent) {
            bool isPaused = ServiceLocator.Find<TimeManager>().IsChannelGloballyPaused(State_InGame.secondaryTimeChannel);
            UpdateConvertorSoundStatus(isPaused);
            skeletonGraphic.freeze = isPaused;
        }
    }

    public bool IsConverting()
    {
        return converting;
    }

    /// <summary>
    /// True when the food is one of the outputs currently offered as choices.
    /// </summary>
    public bool IsFoodReadyForActivation(FoodConfig food) 
    {
        if (currentMatch == null)
        {
            return false;
        }
        return currentMatch.outputs.Contains(food);
    }

    /// <summary>
    /// Each call creates its own sign under this transform and destroys it when its tween
    /// completes.
    /// </summary>
    public void ShowForbiddenSign () 
    {
        var forbiddenSign = Instantiate(Base.gameManager.CurrentState.As<State_InGame>().forbiddenSign, transform, false);
        forbiddenSign.GetComponent<DOTweenAnimation>().tween.OnComplete(() => 
        {
            Destroy(forbiddenSign);
        });
    }
}
