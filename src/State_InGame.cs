/*
 * Runs one kitchen level as a game state. Setup reads the current level and stage data, builds the
 * gameplay controllers and links them through listener callbacks, then lays out the kitchen,
 * condition, power-up and goal presenters. Controllers start only when the stage-begin indicator
 * calls back, which may follow a new-recipe popup; that callback also resumes the gameplay and
 * customer time channels. When the winning controller reports the end, controllers stop and either
 * a delayed win popup or the lose flow appears, and RestartGameWithExtraTime or
 * RestartGameWithExtraCustomer resume play with a single replacement closing condition.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using LorviRa;
using LorviRa.Data.Configuration;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Foundation.Unity;
using LorviRa.Game.Gameplay;
using LorviRa.Game.Gameplay.HintSystem;
using LorviRa.Game.PowerUp;
using LorviRa.Presentation;
using LorviRa.Presentation.CustomerPresentation;
using LorviRa.Presentation.HintSystem;
using LorviRa.Presentation.InGame;
using LorviRa.Utiltiy.Base;
using TelreTro;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#pragma warning disable 0067

/// <summary>
/// Implements EventListener so SetupState can register it with the EventManager and OnDestroy can
/// unregister it. Its public methods let power-ups, popups and tutorials drive the running kitchen.
/// </summary>
public class State_InGame : GameState, EventListener
{
    /// <summary>
    /// Static channels told apart by the ids passed in. SetGamePause pauses and resumes the general
    /// gameplay and customer channels; the secondary channel is only compared against in OnEvent.
    /// </summary>
    public static IDedChannel generalGameplayTimeChannel = new IDedChannel (0);
    public static IDedChannel secondaryTimeChannel = new IDedChannel (1);
    public static IDedChannel customerTimeChannel = new IDedChannel (2);

    /// <summary>
    /// Static and null until SetupState assigns it from the ConditionObserver component on this
    /// object. The combo checks below read their multipliers from it.
    /// </summary>
    public static ConditionObserver conditionObserver = null;
    public ConvertorTimerPresenter convertorTimerPresenterPrefab;

    public UnityEvent onLevelReset;
    public UnityEvent onKitchenClosed;

    [Space (10)]
    public RectTransform content;

    [Header ("Ingredients Category")]
    public CategoryPresenter categoryPresenter;

    [Header ("Goal")]
    public Image goalIcon;
    public LocalText goalLabel;
    public Image goalSlidingBar;

    [Header ("Modifiers")]
    public RectTransform conditionContent;
    public InGameConditionPresenter conditionPrefab;

    [Header ("Power Ups")]
    public RectTransform powerUpContent;
    public InGamePowerUpPresenter powerUpPrefab;

    [Space (10)]
    public InGameRewardDeliveryManager rewardDeliveryManager;

    [Space (10)]
    public StageBeginIndicator stageBegin;

    [Header ("Sprites")]
    public Sprite coinIcon;
    public Sprite clocheIcon;

    [Space (10)]
    public RectTransform time;
    public SkeletonGraphic timeFreezeAnimation;
    public SkeletonGraphic flashCookAnimation;
    public Untouchable untouchable;

    [Space (10)]
    public GameObject forbiddenSign;
    private float maxTimeWidth;

    /// <summary>
    /// Filled in SetupPowerUps with one instance per configured power-up; OnDestroy calls Destroy
    /// on each.
    /// </summary>
    protected List<PowerUp> powerUps = new List<PowerUp> ();

    /// <summary>
    /// A HashSet, so reporting the same power-up several times through OnPowerUpUsed records it
    /// only once.
    /// </summary>
    protected HashSet<PowerUp> usedPowerUps = new HashSet<PowerUp> ();
    
    /// <summary>
    /// These are public fields, but SetupControllers assigns new instances to them, so any values
    /// set before Setup are replaced.
    /// </summary>
    public LevelStateController stateController;
    public LevelCustomerController customerController;
    public LevelOrderingFlowController orderingFlowController;
    public LevelClosingController closingController;
    public LevelWinningController winningController;
    public LevelScoreController scoreController;
    public LevelDynamicHintController dynamicHintController;

    [Header ("Controllers")]
    public DynamicHintPresenter dynamicHintPresenter;
    /// <summary>
    /// Created in SetupState after the controllers because both take the state controller;
    /// OnDestroy calls Destroy on them.
    /// </summary>
    private TrashUsageDetector trashUsageDetector;
    private FoodBurningDetector foodBurningDetector;
    public CustomerTrafficController customerTrafficController;

    /// <summary>
    /// Copied from KitchenManager.level in Setup. The Configure methods read these fields, so they
    /// must be set before SetupState runs.
    /// </summary>
    public LevelConfig levelConfiguration;
    public LevelData.LevelConfiguration stageConfiguration;

    /// <summary>
    /// Teardown expects Setup to have run, since it calls Destroy on the detectors created there.
    /// Controllers are stopped before the four of them are cleared, and the power-ups are destroyed
    /// last.
    /// </summary>
    private void OnDestroy ()
    {
        ServiceLocator
            .Find<EventManager> ()
            .UnRegister (this);

        // Clears the static kitchen reference that SetupKitchenPresenter set, so no other code
        // keeps using this state's kitchen after it is gone.
        KitchenManager.kitchen = null;

        trashUsageDetector.Destroy ();
        foodBurningDetector.Destroy ();

        StopControllers ();

        orderingFlowController.Clear ();
        customerController.Clear ();
        stateController.Clear ();
        closingController.Clear ();

        powerUps.ForEach (p => p.Destroy ());
    }

    /// <summary>
    /// Adds the power-up to usedPowerUps.
    /// </summary>
    public void OnPowerUpUsed (PowerUp powerUp)
    {
        usedPowerUps.Add (powerUp);
    }

    /// <summary>
    /// Entry point: reads the level and stage configuration from KitchenManager.level, runs the
    /// full setup, and returns this for chaining.
    /// </summary>
    public State_InGame Setup ()
    {
        levelConfiguration = KitchenManager.level.levelRef;
        stageConfiguration = KitchenManager.level.levelConfig;
        SetupState ();

        return this;
    }

    /// <summary>
    /// The order of steps matters. The condition observer is fetched before SetupGameplayTweaks
    /// uses it. The kitchen is cloned before SetupControllers, so the converters found as children
    /// at that point are the ones handed to the dynamic hint controller. The traffic controller is
    /// looked up under the new kitchen before rewardDeliveryManager receives it, and the condition,
    /// power-up and goal presenters come after the controllers they read from.
    /// </summary>
    protected void SetupState ()
    {
        ServiceLocator
            .Find<EventManager> ()
            .Register (this);

        ServiceLocator
            .Find<GameSoundService> ()
            .PlayKitchenMusic ();

        // Resets the static per-level tracking values before any play starts.
        KitchenManagerUtility.timeInGame = 0;
        KitchenManagerUtility.secondChanceUsed = false;
        KitchenManagerUtility.powerUpUsed = false;

        maxTimeWidth = goalSlidingBar.rectTransform.rect.width;
        conditionObserver = GetComponent<ConditionObserver> ();

        InternalSetupState ();

        SetupGameplayTweaks ();

        SetupKitchenPresenter ();
        SetupControllers ();

        SetupCustomerTrafficPresentationController ();

        SetupGameConditions ();
        SetupPowerUps ();
        SetupWinCondition ();

        rewardDeliveryManager.Setup (customerTrafficController);

        trashUsageDetector = new TrashUsageDetector (stateController);
        foodBurningDetector = new FoodBurningDetector (stateController);

        // Tutorial checks fire on every serviced customer and on every change of the burn counter.
        customerController.AddOnCustomerServicedListener (CheckCustomerServicedTutorial);
        stateController.totalBurns.AddListener (CheckFoodBurnedTutorial);
        customerController.AddOnCustomerAddedListener (c => { ServiceLocator.Find<GameSoundService> ().PlayCustomerAdded (); });

        // Premium ingredients are consumed at this point, before the new-recipe popup or
        // stage-begin indicator opens.
        ConsumePremiumIngredients ();
        PrepareLevelStart ();
    }

    /// <summary>
    /// Consumes one unit of each entry in the level's premium ingredient list, with the reason
    /// "Level_Start". An entry listed twice is consumed twice. The same list feeds
    /// ConfigureScoreController.
    /// </summary>
    protected virtual void ConsumePremiumIngredients ()
    {
        foreach (var p in KitchenManager.level.premiumIngredients) {
            ServiceLocator
                .Find<ConsumableInventory> ()
                .Consume (new ConsumablePremiumIngredient (p), 1, "Level_Start");
        }
    }

    /// <summary>
    /// Shows the new-recipe popup only when this is the highest unlocked level and it lists new
    /// recipes. For example, with max unlocked index 5 and level index 5 with two new recipes, only
    /// the first recipe is shown and SetupStageBegin runs from the popup callback. Replaying level
    /// 3 goes straight to SetupStageBegin. The kitchen-start tutorial check runs right away in both
    /// cases, not after the popup.
    /// </summary>
    protected virtual void PrepareLevelStart ()
    {
        if (KitchenManagerUtility.GetMaxUnlockedLevelIndex () == levelConfiguration.levelIndex && levelConfiguration.newRecipes.Count > 0) {
            Popup_NewRecipeNotification popup = gameManager.OpenPopup<Popup_NewRecipeNotification> ();

            popup.Setup (levelConfiguration.newRecipes.First (), SetupStageBegin);
        } else {
            SetupStageBegin ();
        }

        Tutorial.Check (Tutorial.ConditionType.KitchenStart, KitchenManager.level.levelRef.levelIndex, KitchenManager.level.CurrentStar (), gameManager.TutorialSequenceNumber);
    }

    /// <summary>
    /// Hands the winning and closing controllers to the stage-begin indicator. The controllers
    /// start only inside its callback, which also unpauses time, announces StageStartedEvent and
    /// records this level as the last played stage.
    /// </summary>
    private void SetupStageBegin ()
    {
        stageBegin.Setup (winningController, closingController, () => {

            StartControllers ();
            SetGamePause (false);

            ServiceLocator
                .Find<EventManager> ()
                .Propagate (new StageStartedEvent (), this);

            KitchenManagerUtility.lastPlayedStageIndex = levelConfiguration.levelIndex;
        });
    }

    /// <summary>
    /// Chooses the goal icon and counter from the win condition type. For a coin condition needing
    /// 300, a totalCoins value of 120 shows "120/300" and tweens the bar to 0.4. For any other
    /// condition type, no counter listener is added and requiredAmount stays 0. This runs after
    /// SetupControllers, because ConfigureWinController sets the condition.
    /// </summary>
    private void SetupWinCondition ()
    {
        WinCondition winCondition = winningController.WinCondition ();
        int requiredAmount = 0;

        if (winCondition is CoinWinCondition) {
            requiredAmount = winCondition.As<CoinWinCondition> ().RequiredAmount ();

            stateController.totalCoins.AddListener (x => UpdateGoalLabel (x, requiredAmount));
            goalIcon.sprite = coinIcon;
        } else if (winCondition is DeliveryWinCondition) {
            requiredAmount = winCondition.As<DeliveryWinCondition> ().RequiredAmount ();

            stateController.totalDeliveredOrders.AddListener (x => UpdateGoalLabel (x, requiredAmount));
            goalIcon.sprite = clocheIcon;
        }

        UpdateGoalLabel (0, requiredAmount);
    }

    /// <summary>
    /// Adds one condition presenter per closing condition checker. RestartGame rebuilds this same
    /// list after the checkers are replaced.
    /// </summary>
    private void SetupGameConditions ()
    {
        foreach (var condition in closingController.ConditionCheckers ()) {
            conditionPrefab.Clone (conditionContent).Setup (condition);
        }
    }

    /// <summary>
    /// Hook that runs before all other setup. The base version initialises the SecondChanceManager
    /// with this state.
    /// </summary>
    protected virtual void InternalSetupState ()
    {
        ServiceLocator.Find<SecondChanceManager> ().Init (this);
    }

    /// <summary>
    /// A non-null, non-empty cheatConditions list replaces the stage's configured conditions;
    /// otherwise the stage's list is used.
    /// </summary>
    protected virtual void SetupGameplayTweaks ()
    {
        if (KitchenManagerUtility.cheatConditions != null && KitchenManagerUtility.cheatConditions.Count > 0) {
            conditionObserver.Setup (KitchenManagerUtility.cheatConditions);
        } else {
            conditionObserver.Setup (KitchenManager.level.levelConfig.conditions);
        }
    }

    /// <summary>
    /// Clones the kitchen under content and publishes its RectTransform through the static
    /// KitchenManager.kitchen. The slot search runs after cloning, so slots inside the new kitchen
    /// also get categoryPresenter.ShowCategory as their callback.
    /// </summary>
    private void SetupKitchenPresenter ()
    {
        KitchenManager.kitchen = CreateKitchenPresenter ().rectTransform;

        var categorySlots = GetComponentsInChildren<InGameCategorySlot> ();

        foreach (var categorySlot in categorySlots) {
            categorySlot.Setup (categoryPresenter.ShowCategory);
        }
    }

    /// <summary>
    /// Picks the region's normal or VIP kitchen prefab path from the level type. Any other type
    /// returns null.
    /// </summary>
    protected virtual KitchenPresenter CreateKitchenPresenter ()
    {
        if (KitchenManager.level.levelRef.type == LevelConfig.Type.Normal) {
            return Resources.Load<KitchenPresenter> (KitchenManager.region.kitchenPrefabCompletePath).Clone (content);
        } else if (KitchenManager.level.levelRef.type == LevelConfig.Type.VIP) {
            return Resources.Load<KitchenPresenter> (KitchenManager.region.VipKitchenPrefabCompletePath).Clone (content);
        }

        return null;
    }

    /// <summary>
    /// The burn count argument is ignored; the check runs on each change of totalBurns.
    /// </summary>
    private void CheckFoodBurnedTutorial (int obj)
    {
        Tutorial.Check (Tutorial.ConditionType.FoodBurned, (UnityEngine.Object)null, gameManager.TutorialSequenceNumber);
    }

    /// <summary>
    /// Passes the food of the serviced customer's order recipe to the tutorial check.
    /// </summary>
    private void CheckCustomerServicedTutorial (Customer customer)
    {
        Tutorial.Check (Tutorial.ConditionType.OrderDelivered, customer.Order ().recipe.food, gameManager.TutorialSequenceNumber);
    }

    /// <summary>
    /// Also used by RestartGame, so onLevelReset is raised at the first start and again on every
    /// restart.
    /// </summary>
    protected virtual void StartControllers ()
    {
        winningController.Start ();
        orderingFlowController.Start ();
        stateController.Start ();
        customerController.Start ();
        closingController.Start ();
        customerTrafficController.Start ();

        onLevelReset.Invoke ();
    }

    /// <summary>
    /// The dynamic hint controller is stopped here but is not started in StartControllers. It
    /// starts from the customer-order-started listener and from StartDynamicHinting.
    /// </summary>
    protected virtual void StopControllers ()
    {
        winningController.Stop ();
        closingController.Stop ();
        customerController.Stop ();
        stateController.Stop ();
        orderingFlowController.Stop ();
        customerTrafficController.Stop ();

        dynamicHintController.Stop ();
    }

    /// <summary>
    /// The state and customer controllers are created first because the closing, winning, score and
    /// hint controllers take them in their constructors. The Setup calls that follow only add
    /// listeners and apply configuration.
    /// </summary>
    protected virtual void SetupControllers ()
    {
        stateController = new LevelStateController ();
        customerController = new LevelCustomerController ();
        orderingFlowController = CreateOrderingFlowController ();
        closingController = new LevelClosingController (customerController, stateController);
        winningController = new LevelWinningController (stateController);
        
        scoreController = new LevelScoreController (stateController);
        dynamicHintController = new LevelDynamicHintController (customerController, Converters (), this, dynamicHintPresenter);

        SetupCustomerController (levelConfiguration, stageConfiguration);
        SetupOrderingFlowController (levelConfiguration, stageConfiguration);
        SetupWinController (stageConfiguration);
        SetupClosingController (stageConfiguration);
        SetupScoreController ();
        SetupStateController ();
        SetupDynamicHintController ();
    }

    /// <summary>
    /// Virtual, defaulting to the chunk-based controller. ConfigureOrderingFlowController and
    /// RestartGame both treat the result as ChunkBasedLevelOrderingFlowController, so the
    /// controller is expected to be of that type.
    /// </summary>
    protected virtual LevelOrderingFlowController CreateOrderingFlowController ()
    {
        return new ChunkBasedLevelOrderingFlowController (customerController);
    }

    /// <summary>
    /// Scores each serviced customer, then applies the premium ingredient configuration.
    /// </summary>
    private void SetupScoreController ()
    {
        customerController.AddOnCustomerServicedListener (scoreController.CalculateScoreForServicedCustomer);
        ConfigureScoreController ();
    }

    /// <summary>
    /// Registers each premium ingredient of the level with the score controller.
    /// </summary>
    protected virtual void ConfigureScoreController ()
    {
        KitchenManager.level.premiumIngredients.ForEach (x => scoreController.AddPremiumIngredient (x));
    }

    /// <summary>
    /// Routes closed-level notifications to OnLevelClosed. The checkers themselves come from
    /// ConfigureClosingController.
    /// </summary>
    private void SetupClosingController (LevelData.LevelConfiguration stageConfiguration)
    {
        closingController.AddOnLevelClosedListener (OnLevelClosed);
        ConfigureClosingController ();
    }

    /// <summary>
    /// Adds each closing condition checker from the stage configuration.
    /// </summary>
    protected virtual void ConfigureClosingController ()
    {
        stageConfiguration.closingConditionCheckers.ForEach (c => closingController.AddConditionChecker (c));
    }

    /// <summary>
    /// When the last customer is removed, the winning controller evaluates the result, and a level
    /// end is reported to OnLevelEnded.
    /// </summary>
    private void SetupWinController (LevelData.LevelConfiguration stageConfiguration)
    {
        customerController.AddOnAllCustomersRemovedListener (winningController.CheckLevelResult);
        winningController.AddLevelEndedListener (OnLevelEnded);
        
        ConfigureWinController ();
    }

    protected virtual void ConfigureWinController ()
    {
        winningController.SetWinCondition (stageConfiguration.winCondition);
    }

    /// <summary>
    /// Keeps the state controller's order counters in step with customer events: missed, added and
    /// serviced customers each bump their own counter.
    /// </summary>
    private void SetupStateController ()
    {
        customerController.AddOnCustomerMissedListener (c => stateController.IncrementFailedOrders ());
        customerController.AddOnCustomerAddedListener (c => stateController.IncrementOrders ());
        customerController.AddOnCustomerServicedListener (c => stateController.IncrementDeliveredOrders ());
    }

    /// <summary>
    /// Binds the hint presenter to this state. Each customer order start then starts the dynamic
    /// hint controller.
    /// </summary>
    protected virtual void SetupDynamicHintController ()
    {
        dynamicHintPresenter.Setup (this);
        customerController.AddOnCustomerOrderStartedListener (dynamicHintController.Start);
    }

    /// <summary>
    /// Lets the ordering flow know when a customer leaves, so it can react to freed slots.
    /// </summary>
    private void SetupOrderingFlowController (LevelConfig levelConfiguration, LevelData.LevelConfiguration stageConfiguration)
    {
        customerController.AddOnCustomerRemovedListener (orderingFlowController.OrderRemoved);
        ConfigureOrderingFlowController ();
    }

    /// <summary>
    /// Copies each ordering-flow setting from the stage onto the controller. The `as` cast depends
    /// on the chunk-based controller from CreateOrderingFlowController.
    /// </summary>
    protected virtual void ConfigureOrderingFlowController ()
    {
        LevelOrderingFlowConfig levelOrderingFlowConfig = stageConfiguration.orderingFlow;
        ChunkBasedLevelOrderingFlowController chunkBasedLevelOrderingFlowController = orderingFlowController as ChunkBasedLevelOrderingFlowController;

        chunkBasedLevelOrderingFlowController.SetChunksAndTransitions (levelOrderingFlowConfig.Chunks (), levelOrderingFlowConfig.TransitionTable ());
        chunkBasedLevelOrderingFlowController.OrderingDelayAfterSlotsBecomeNotFull = levelOrderingFlowConfig.orderingDelayAfterSlotsBecomeNotFull;
        chunkBasedLevelOrderingFlowController.SetInitialOrderingDelayShiftAfterDelivery (levelOrderingFlowConfig.orderingDelayChangeAfterDelivery);
        chunkBasedLevelOrderingFlowController.MaxChunkSelfTransitionRepeats = levelOrderingFlowConfig.maxSelfTransitionRepeats;
        chunkBasedLevelOrderingFlowController.MaxOrderRepeats = levelOrderingFlowConfig.maxFoodRepeats;

        chunkBasedLevelOrderingFlowController.LevelDifficulty = levelOrderingFlowConfig.levelDifficulty;

        chunkBasedLevelOrderingFlowController.TransitionComplexityTuner = levelOrderingFlowConfig.transitionComplexityTuner;

        chunkBasedLevelOrderingFlowController.OrderPoolResetDelayModifier = levelOrderingFlowConfig.orderPoolResetDelayModifier;

        chunkBasedLevelOrderingFlowController.TransitionTimeModifier = levelOrderingFlowConfig.transitionTimeModifier;

        // Passes the minimum, starting and maximum flow values in that order.
        chunkBasedLevelOrderingFlowController.SetFlowValues (levelOrderingFlowConfig.minFlowValue,
                                                             levelOrderingFlowConfig.startFlowValue,
                                                             levelOrderingFlowConfig.maxFlowValue);

        chunkBasedLevelOrderingFlowController.SetFlowShiftSegments (levelOrderingFlowConfig.valueShiftSegements);

        chunkBasedLevelOrderingFlowController.SetInitialFixedOrders (levelOrderingFlowConfig.initialFixedOrders);
    }

    /// <summary>
    /// Subscribes to serviced and missed customers, then applies the stage configuration.
    /// </summary>
    private void SetupCustomerController (LevelConfig levelConfiguration, LevelData.LevelConfiguration stageConfiguration)
    {
        customerController.AddOnCustomerServicedListener (OnCustomerServiced);
        customerController.AddOnCustomerMissedListener (OnCustomerMissed);
        
        ConfigurCustomerController ();
    }

    /// <summary>
    /// Caps simultaneous orders and sets the stage's special recipe together with its bonus gold.
    /// </summary>
    protected virtual void ConfigurCustomerController ()
    {
        customerController.MaximumActiveOrder = stageConfiguration.orderingFlow.maxActiveOrders;
        customerController.SetSpecialRecipe (stageConfiguration.specialRecipe, stageConfiguration.specialRecipeBonusGold);
    }

    /// <summary>
    /// Looks up the traffic controller inside the kitchen published by SetupKitchenPresenter, so it
    /// must run after that. Added customers are handed to AddNewCustomer and removed ones to
    /// MoveOutCustomer.
    /// </summary>
    private void SetupCustomerTrafficPresentationController ()
    {
        customerTrafficController = KitchenManager.kitchen.GetComponentInChildren<CustomerTrafficController> ();
        customerController.AddOnCustomerAddedListener (customerTrafficController.AddNewCustomer);
        customerController.AddOnCustomerRemovedListener (customerTrafficController.MoveOutCustomer);
    }
    
    /// <summary>
    /// Each configured power-up creates one instance, initialised with this state and int.MaxValue,
    /// and gets its own presenter under powerUpContent.
    /// </summary>
    protected virtual void SetupPowerUps ()
    {
        foreach (var powerUpConfig in KitchenManager.level.levelRef.availablePowerUps) {
            PowerUp powerUp = powerUpConfig.CreatePowerUp ();

            powerUp.Init (this, int.MaxValue);

            powerUps.Add (powerUp);

            Instantiate (powerUpPrefab, powerUpContent).Setup (powerUp, this);
        }
    }

    private void StartTheGame ()
    {
    }

    /// <summary>
    /// Closes the open ingredient category.
    /// </summary>
    public void CloseCategory ()
    {
        categoryPresenter.CloseCategory ();
    }

    /// <summary>
    /// Example: amount 150 of 300 sets the label to "150/300" and tweens the fill to 0.5 over one
    /// second.
    /// </summary>
    private void UpdateGoalLabel (int amount, int requiredAmount)
    {
        goalLabel.SetText (amount + "/" + requiredAmount);
        goalSlidingBar.DOFillAmount ((float)amount / requiredAmount, 1f);
    }

    /// <summary>
    /// Copies the state controller's elapsed time into the static timeInGame every frame.
    /// </summary>
    private void Update ()
    {
        float elapsedTime = stateController.elapsedTime.Value ();

        KitchenManagerUtility.timeInGame = elapsedTime;
    }

    /// <summary>
    /// Ignores which checker closed the level and raises onKitchenClosed.
    /// </summary>
    private void OnLevelClosed (ClosingConditionChecker obj)
    {
        onKitchenClosed.Invoke ();
    }

    /// <summary>
    /// Stops the controllers and pauses gameplay time. Customer time is left running here; on a
    /// loss, ShowLoseState then pauses it too. On a win it records the finish, opens a blocker
    /// popup and, after the clock's scheduled delay of 3, closes the blocker and shows the result
    /// popup.
    /// </summary>
    protected virtual void OnLevelEnded (WinCondition winCondition, LevelWinningController.EndResult result)
    {
        StopControllers ();
        SetGamePause (true, false);

        if (result == LevelWinningController.EndResult.Win) {
            AnalyticsManager.SendKitchenEventAdjust (AnalyticsEventType.KitchenDoneStage, "null", "Done_Stage");

            KitchenManager.LevelFinished (true);

            Tutorial.Check (Tutorial.ConditionType.LevelWin, KitchenManager.level.levelRef.levelIndex, KitchenManager.level.levelConfig.star, gameManager.TutorialSequenceNumber);

            ServiceLocator
                .Find<EventManager> ()
                .Propagate (new StageFinishEvent (KitchenManager.region.id, KitchenManager.level.levelRef.id, KitchenManager.level.levelConfig.star, KitchenManager.level.levelRef.type, true), this);

            Popup_Blocker blocker = gameManager.OpenPopup<Popup_Blocker> ().Setup (0);

            ServiceLocator
                .Find<UnityClock> ()
                .Schedule (3, () => {
                    blocker.Close ();
                    ShowResultPopup ();
                }, this);
        } else {
            ShowLoseState (winningController, closingController, stateController);

            AnalyticsManager.SendKitchenEventAdjust (AnalyticsEventType.KitchenLose, "lose_condition", "lose");
        }
    }

    /// <summary>
    /// Freezing marks a power-up as used. It moves the animation's "target2" bone by the distance
    /// to the time display scaled by 0.01, so a gap of 200 units adds 2 to the bone's X. It then
    /// plays the animation once, freezes the state controller's time and raises the sorting order
    /// to 100. Unfreezing hides the animation and resumes time.
    /// </summary>
    public void SetTimeFreeze (bool isFreezed)
    {
        if (isFreezed == true) {
            KitchenManagerUtility.powerUpUsed = true;
            string bone = "target2";
            Vector3 offset = time.position - timeFreezeAnimation.transform.position;
            if (bone != string.Empty && timeFreezeAnimation != null) {
                timeFreezeAnimation.gameObject.SetActive (true);
                var b = timeFreezeAnimation.Skeleton.FindBone (bone);
                offset.x = offset.x * 0.01F;
                offset.y = offset.y * 0.01F;
                b.X += offset.x;
                b.Y += offset.y;
                timeFreezeAnimation.AnimationState.SetAnimation (0, "animation", false);
                stateController.SetTimeFreeze (true);
                var renderer = timeFreezeAnimation.gameObject.GetComponent<MeshRenderer> ();
                if (renderer != null) {
                    renderer.sortingOrder = 100;
                }
            }
        }
        else {
            timeFreezeAnimation.gameObject.SetActive (false);
            stateController.SetTimeFreeze (false);
        }
    }

    /// <summary>
    /// Builds a new list of the converters that are children at the time of the call.
    /// </summary>
    public List<ConvertorPresenter> Converters ()
    {
        return new List<ConvertorPresenter> (GetComponentsInChildren<ConvertorPresenter> ());
    }

    /// <summary>
    /// Applies the time modifier to every converter that is a child at call time.
    /// </summary>
    public void SetConvetorsTimeSpeed (float timeModifier)
    {
        GetComponentsInChildren<ConvertorPresenter> ().ForEach (x => x.SetConvertorTimeModifier (timeModifier));
    }

    /// <summary>
    /// Applies the setting to the first KitchenPresenter found among the children.
    /// </summary>
    public void SetFastConvertAnimation (bool isActivated)
    {
        GetComponentInChildren<KitchenPresenter> ().FastConvertAnimationSetup (isActivated);
    }

    /// <summary>
    /// Switches no-burn on or off for every child converter.
    /// </summary>
    public void SetNoBurnActive (bool isActivated)
    {
        GetComponentsInChildren<ConvertorPresenter> ().ForEach (x => x.SetNoBurnActive (isActivated));
    }

    /// <summary>
    /// Unlike SetTimeFreeze, this sets the bone position instead of adding to it. A destination 150
    /// units right and 50 up gives a bone position of (1.5, 0.5).
    /// </summary>
    public void FlashCookAnimation (RectTransform destination, System.Action callback)
    {
        string bone = "target2";
        // The offset is the world distance from the animation to the destination.
        Vector3 offset = destination.position - flashCookAnimation.transform.position;
        if (bone != string.Empty && flashCookAnimation != null) {
            flashCookAnimation.gameObject.SetActive (true);
            var b = flashCookAnimation.Skeleton.FindBone (bone);
            offset.x = offset.x * 0.01F;
            offset.y = offset.y * 0.01F;
            b.X = offset.x;
            b.Y = offset.y;
            var entry = flashCookAnimation.AnimationState.SetAnimation (0, "animation", false);
            // The Complete handler is tied to this call's track entry, so each callback runs only
            // when its own animation finishes.
            entry.Complete += trackEntry => {
                callback ();
            };
            var renderer = flashCookAnimation.gameObject.GetComponent<MeshRenderer> ();
            if (renderer != null) {
                renderer.sortingOrder = 100;
            }
        }
    }

    /// <summary>
    /// Pauses play and lets the player pick an order slot, offering only slots whose order is
    /// alive. Both the pick and the cancel path unpause before calling back, so the callbacks run
    /// with time flowing again.
    /// </summary>
    public void FindAndReturnOrderForFoodDelivery (Action<FoodOrder> onDone, Action onCancel)
    {
        SetGamePause (true);

        gameManager
            .OpenPopup<ElementSelecter> ()
            .Setup<OrderSlotPresenter> (gameObject,
                    x => x.order.IsAlive () == true,
                    res => {
                        SetGamePause (false);
                        onDone (res.order);
                    },
                    () => {
                        SetGamePause (false);
                        onCancel ();
                    }, false);
    }

    private void InstantDelivered ()
    {
    }

    /// <summary>
    /// True only when both combo requirements hold. If the delivery check fails, the convertor
    /// check is skipped, and so is its analytics event.
    /// </summary>
    private bool LevelWinningConditionsAddressed ()
    {
        if (DeliveryComboAddressed () && ActiveConvertorComboAddressed ()) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A missing condition, or one whose effect is SpecialCondition, counts as met. Otherwise the
    /// best multiplier must reach minComboWinning; with a best of 4 and a minimum of 3 this returns
    /// true and sends a "DC" combo event, once per successful call.
    /// </summary>
    private bool DeliveryComboAddressed ()
    {
        ConditionConfig conditionConfig = conditionObserver.GetDeliveryComboCondition ();

        if (conditionConfig == null || conditionConfig.effect == ConditionConfig.Effect.SpecialCondition) {
            return true;
        }

        if (conditionObserver.maxDeliveryComboMultiplier >= conditionConfig.As<DeliveryCombo> ().minComboWinning) {
            AnalyticsManager.SendKitchenEventAdjust (AnalyticsEventType.KitchenCombo, "DC", "Combo");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule as DeliveryComboAddressed, using the active convertor multiplier and
    /// minActiveWinning, and reporting "AC".
    /// </summary>
    private bool ActiveConvertorComboAddressed ()
    {
        ConditionConfig conditionConfig = conditionObserver.GetActiveConvertorComboCondition ();

        if (conditionConfig == null || conditionConfig.effect == ConditionConfig.Effect.SpecialCondition) {
            return true;
        }

        if (conditionObserver.maxActiveConvertorComboMultiplier >= conditionConfig.As<ActiveConvertorCombo> ().minActiveWinning) {
            AnalyticsManager.SendKitchenEventAdjust (AnalyticsEventType.KitchenCombo, "AC", "Combo");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Plays the kitchen's last order event if it has content and announces that the kitchen lost
    /// focus. It then adds this session's time to the analytics data, records the won level and
    /// star, and opens the win popup with the earned coins, XP and other rewards.
    /// </summary>
    private void ShowResultPopup ()
    {
        KitchenPresenter kitchenPresenter = GetComponentInChildren<KitchenPresenter> ();
        if (kitchenPresenter.lastOrderEvent != null && kitchenPresenter.lastOrderEvent.Event.HasContent ()) {
            kitchenPresenter.lastOrderEvent.Play ();
        }
        ServiceLocator
        .Find<EventManager> ()
        .Propagate (new KitchenLostFocusEvent (true), this);
        gameManager.analyticData.timeInKitchen += KitchenManagerUtility.GetTimeInGame ();
        gameManager.analyticData.lastLevelWon = KitchenManager.level.levelRef.levelIndex;
        gameManager.analyticData.lastStarWon = KitchenManager.level.levelConfig.star;

        int totalEarnedCoins = stateController.totalCoins.Value ();
        int xpReward = KitchenManager.level.levelConfig.reward.xpReward;
        
        gameManager
            .OpenPopup<Popup_WinLose> ()
            .Setup (true, totalEarnedCoins, xpReward, KitchenManager.level.levelConfig.reward.otherRewards);
    }

    /// <summary>
    /// Pauses both channels, announces lost focus and a failed StageFinishEvent, and pauses the
    /// music. If a second chance exists it opens that popup with the win condition and state;
    /// otherwise it opens the lose popup with no rewards. Kitchen time is added to analytics in
    /// either case.
    /// </summary>
    public void ShowLoseState (LevelWinningController winningController,
                               LevelClosingController closingController,
                               LevelStateController stateController)
    {
        SetGamePause (true);

        ServiceLocator
            .Find<EventManager> ()
            .Propagate (new KitchenLostFocusEvent (true), this);

        ServiceLocator
            .Find<EventManager> ()
            .Propagate (new StageFinishEvent (KitchenManager.region.id, KitchenManager.level.levelRef.id, KitchenManager.level.levelConfig.star, KitchenManager.level.levelRef.type, false), this);

        ServiceLocator
            .Find<GameSoundService> ()
            .PauseKitchenMusic ();

        if (ServiceLocator.Find<SecondChanceManager> ().HasSecondChance ()) {
            gameManager
                .OpenPopup<Popup_SecondChance> ()
                .Setup (winningController.WinCondition (), stateController);
        } else {
            gameManager
            .OpenPopup<Popup_WinLose> ()
            .Setup (false, 0, 0, CollectionUtilities.Empty<GrantableItemInfo> ());
        }

        gameManager.analyticData.timeInKitchen += KitchenManagerUtility.GetTimeInGame ();
    }

    /// <summary>
    /// Goes through Back so the tutorial guard and pause popup apply.
    /// </summary>
    public void OnClickPause ()
    {
        Back ();
    }

    public void OnClick ()
    {
    }

    /// <summary>
    /// Pausing can leave customer time running when shouldPauseCustomers is false, but resuming
    /// always resumes both channels. The secondary channel is never touched here.
    /// </summary>
    public virtual void SetGamePause (bool isPaused, bool shouldPauseCustomers = true)
    {
        if (isPaused) {
            if (shouldPauseCustomers) {
                ServiceLocator
                    .Find<TimeManager> ()
                    .Pause (customerTimeChannel);
            }

            ServiceLocator
                .Find<TimeManager> ()
                .Pause (generalGameplayTimeChannel);
        } else {
            ServiceLocator
                .Find<TimeManager> ()
                .Resume (generalGameplayTimeChannel);

            ServiceLocator
                .Find<TimeManager> ()
                .Resume (customerTimeChannel);
        }
    }

    /// <summary>
    /// Replaces all closing checkers with a single time checker and resets elapsed time to 0, so
    /// with amount 30 the new limit counts from zero.
    /// </summary>
    public void RestartGameWithExtraTime (int amount)
    {
        closingController.ClearConditions ();
        closingController.AddConditionChecker (new TimeClosingConditionChecker (amount));

        stateController.elapsedTime.SetValue (0);

        RestartGame ();
    }

    /// <summary>
    /// Replaces all closing checkers with a single order-count checker and resets totalOrders to 0,
    /// so the new amount counts from zero.
    /// </summary>
    public void RestartGameWithExtraCustomer (int amount)
    {
        closingController.ClearConditions ();
        closingController.AddConditionChecker (new OrdersClosingConditionChecker (amount));

        stateController.totalOrders.SetValue (0);

        RestartGame ();
    }

    /// <summary>
    /// Does not call StopControllers; it relies on OnLevelEnded having stopped them already. It
    /// restarts the controllers and the ordering timer, restores focus and music, rebuilds the
    /// condition presenters for the new checkers, and unpauses last.
    /// </summary>
    private void RestartGame ()
    {
        StartControllers ();

        orderingFlowController.As<ChunkBasedLevelOrderingFlowController> ().RestartTimer ();

        ServiceLocator
                .Find<EventManager> ()
                .Propagate (new KitchenLostFocusEvent (false), this);

        ServiceLocator
            .Find<GameSoundService> ()
            .PlayKitchenMusic ();

        conditionContent.RemoveChildren (0);

        foreach (var condition in closingController.ConditionCheckers ()) {
            conditionPrefab.Clone (conditionContent).Setup (condition);
        }

        SetGamePause (false);
    }

    /// <summary>
    /// Marks the current sequence tutorial used, advances the sequence number, and marks the
    /// level's tutorial used.
    /// </summary>
    public void UpdateTutorialStatus ()
    {
        Tutorial.SetSequenceTutorialToUsed (gameManager.TutorialSequenceNumber);
        gameManager.TutorialSequenceNumber++;

        Tutorial.SetLevelTutorialToUsed (KitchenManager.level.levelRef);
    }

    /// <summary>
    /// Pauses the order of every customer presenter that is a child at call time.
    /// </summary>
    public void PauseCustomerWaiting ()
    {
        GetComponentsInChildren<CustomerPresenter> ().ToList ().ForEach (x => x.Customer ().Order ().Pause ());
    }

    /// <summary>
    /// Resumes the order of every customer presenter that is a child at call time.
    /// </summary>
    public void ResumeCustomerWaiting ()
    {
        GetComponentsInChildren<CustomerPresenter> ().ToList ().ForEach (x => x.Customer ().Order ().Resume ());
    }

    public void StopDynamicHinting ()
    {
        dynamicHintController.Stop ();
    }

    /// <summary>
    /// Passes null in place of the argument the order-started listener supplies.
    /// </summary>
    public void StartDynamicHinting ()
    {
        dynamicHintController.Start (null);
    }

    public override void Back ()
    {
        // players cannot pause the kitchen while tutorial popup is on.
        if (gameManager.GetPopupInstance<Popup_Tutorial> () != null) {
            return;
        }

        AnalyticsManager.SendKitchenEventAdjust (AnalyticsEventType.KitchenBack, "popup_pause", "pause");

        SetGamePause (true);
        gameManager.OpenPopup<Popup_Pause> ().Setup ();
    }

    /// <summary>
    /// Receives events because SetupState registers this object with the EventManager.
    /// </summary>
    public virtual void OnEvent (GameEvent evt, object sender)
    {
        if (evt is TimeChannelStateChangedEvent && evt.As<TimeChannelStateChangedEvent> ().channel.Equals (secondaryTimeChannel)) {
        }
    }

    private void OnCustomerServiced (Customer customer)
    {
    }

    /// <summary>
    /// Reports the missed order's English recipe name to analytics.
    /// </summary>
    private void OnCustomerMissed (Customer customer)
    {
        AnalyticsManager.SendKitchenEventAdjust (AnalyticsEventType.KitchenCustomerLeft, customer.Order ().recipe.displayName_en);
    }

    /// <summary>
    /// Returns the first category slot that reports holding this food.
    /// </summary>
    public InGameCategorySlot GetCategorySlot (FoodConfig food)
    {
        var categorySlot = GetComponentsInChildren<InGameCategorySlot> ().Find (x => x.HasFood (food));

        return categorySlot;
    }

    /// <summary>
    /// Matches slots by their category reference.
    /// </summary>
    public InGameCategorySlot GetCategorySlot (CategoryConfig category)
    {
        var categoryObject = GetComponentsInChildren<InGameCategorySlot> ().Find (x => x.categoryRef == category);

        return categoryObject;
    }

    /// <summary>
    /// Matches food presenters by their data reference.
    /// </summary>
    public FoodPresenter GetFoodObjectFor (FoodConfig food)
    {
        var foodObject = GetComponentsInChildren<FoodPresenter> ().Find (x => x.data == food);

        return foodObject;
    }

    /// <summary>
    /// Matches converter presenters by their converter reference.
    /// </summary>
    public ConvertorPresenter GetConvertorObjectFor (ConvertorConfig convertor)
    {
        var convertorObject = GetComponentsInChildren<ConvertorPresenter> ().Find (x => x.convertorRef == convertor);

        return convertorObject;
    }
}
