/*
 * Controls the kitchen scene. Awake registers it with EventManager, creates and registers the
 * TrashController that shelves look up, and sets up the child ConvertorGroups; OnDestroy undoes
 * both registrations. Start sends a load analytics event, then after gameManager.fistDelay hides
 * the untouchable blocker of the parent State_InGame. The other methods drive Spine effects (fast
 * convert, helping hand, PvP background) and close the category console. OnEvent freezes the
 * fast-convert animation while the secondary time channel is globally paused.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LorviRa;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Presentation.CustomerPresentation;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using FMODUnity;
using LorviRa.Foundation.Unity;

public class KitchenPresenter : Base, EventListener
{
    /// <summary>
    /// Animation names on fastConvertAnimation: Start plays once, Loop repeats, End plays when the
    /// effect turns off.
    /// </summary>
    readonly string fastConvertStart = "Start";
    readonly string fastConvertLoop = "Loop";
    readonly string fastConvertEnd = "End";

    public CustomerTrafficController customerTrafficController;

    public List<CategoryConfig> categoryConfigs = new List<CategoryConfig>();
    public bool showAllConvertors = false;
    [HideInInspector]
    public List<LevelConfig.Order> ordersStatus = new List<LevelConfig.Order>();
    [Space(10f)]
    public Image kitchenPlatform;
    [Space(10f)]
    public InGameRefrigerator refrigerator;
    [Space(10f)]
    public SkeletonGraphic fastConvertAnimation;
    public SkeletonGraphic helpingHandAnimation;
    public SkeletonGraphic timeFreezeAnimation;
    [Space(10f)]
    public GameObject helpingHandCategorySlot;
    public InGameCategorySlot helpingHandCategoryPresenter;
    [Header("Sound")]
    [SerializeField] public StudioEventEmitter lastOrderEvent;

    private TrashController trashController;
    [Space(10f)]
    public SkeletonGraphic pvpBackgroundSpine;
    [SpineAnimation(dataField = "pvpBackgroundSpine")]
    public string pvpBackgroundAnimationName;

    /// <summary>
    /// The TrashController is created in Awake so it is already registered when
    /// FoodShelfPresenter.Start looks it up.
    /// </summary>
    private void Awake()
    {
        ServiceLocator.Find<EventManager>().Register(this);
        trashController = new TrashController();
        ServiceLocator.Register(trashController);
        InitializeSlots();
    }

    private void OnDestroy()
    {
        ServiceLocator.Find<EventManager>().UnRegister(this);
        // Removes the TrashController by type, matching the Register in Awake.
        ServiceLocator.UnRegister<TrashController>();
    }

    IEnumerator Start()
    {
        AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenLoad, "null", "load");
        // Input stays blocked by the untouchable object until this delay has passed.
        yield return new WaitForSeconds(gameManager.fistDelay);
        GetComponentInParent<State_InGame>().untouchable.gameObject.SetActive(false);
    }

    void InitializeSlots()
    {
        // GetComponentsInChildren with no argument finds only active ConvertorGroups, so inactive
        // ones are not set up here.
        GetComponentsInChildren<ConvertorGroup>().ToList().ForEach((x) => {
            x.Setup();
        });
    }

    public void FastConvertAnimationSetup(bool isActivated)
    {
        if (isActivated)
        {
            fastConvertAnimation.AnimationState.SetAnimation(0, fastConvertStart, false);
            // Loop is queued to begin 0.5 s after Start begins and repeats until End replaces it;
            // the sound plays only when the effect turns on.
            fastConvertAnimation.AnimationState.AddAnimation(0, fastConvertLoop, true, 0.5f);
            ServiceLocator.Find<GameSoundService>().PlayFastConvert();
        }
        else
        {
            fastConvertAnimation.AnimationState.SetAnimation(0, fastConvertEnd, false);
        }
    }

    public void OnCloseCategoryConsole()
    {
        // Closes the doors and categories, tells slots through an InGameCategorySlotEvent, clears
        // the selected food and resets the trash controller.
        refrigerator.CloseDoors();
        CloseCategories();
        ServiceLocator.Find<EventManager>().Propagate(new InGameCategorySlotEvent(), this);
        KitchenManager.CurrentSelectedFood = null;
        trashController.OnClickElseWhere();
    }

    /// <summary>
    /// Deactivate Trash animation from nortification
    /// </summary>
    public void OnTrashCancel()
    {
        // OrderSlotPresenter.OnDisplayOrder reaches this method by name through
        // SendMessageUpwards, so renaming it breaks that call.
        trashController.OnClickElseWhere();
    }
    void CloseCategories()
    {
        GetComponentInParent<State_InGame>().CloseCategory();
    }

    public void OnCategoryConsoleClick()
    {
    }

    public void OnClickDoNothing()
    {
    }

    public void FlashCookSetup(bool enabled)
    {
    }

    public void HelpingHandSetup(bool enabled)
    {
    }

    /// <summary>
    /// Collects the raw inputs of every operation, then walks categories in order and gives each
    /// match a priority counting up from 1. Priority follows category order, not recipe order:
    /// category one matching A and category two matching B and C gives A=1, B=2, C=3. An ingredient
    /// listed in two categories gets two entries.
    /// </summary>
    public void HelpingHandActivation(RecipeConfig recipe)
    {
        var highlightList = new List<CategoryConfig.IngredientPlace>();
        var ingredients = new List<FoodConfig>();
        int priority = 1;

        foreach (OperationConfig operation in recipe.operations)
        {
            ingredients.AddRange(operation.inputs.FindAll(x => x.state == FoodConfig.State.Raw));
        }

        foreach (var category in categoryConfigs)
        {
            foreach (var ingredient in category.ingredients)
            {
                if (ingredients.Contains(ingredient.ingredient))
                {
                    CategoryConfig.IngredientPlace dummyIngredient = new CategoryConfig.IngredientPlace()
                    {
                        ingredient = ingredient.ingredient,
                        priority = priority++
                    };

                    highlightList.Add(dummyIngredient);
                }
            }
        }

        // The category presenter's ShowCategory is passed along as the callback for the
        // helping-hand slots.
        helpingHandCategoryPresenter.SetupHelpingHand(highlightList, GetComponentInParent<State_InGame>().categoryPresenter.ShowCategory);

        // Moving the parent to last sibling draws the hand above the other children.
        helpingHandAnimation.rectTransform.parent.SetAsLastSibling();
        helpingHandAnimation.gameObject.SetActive(true);
        helpingHandAnimation.AnimationState.SetAnimation(0, "animation", false);
        // Subscribed on the whole AnimationState; on completion the helping-hand slot is shown and
        // the animation object is hidden.
        helpingHandAnimation.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            helpingHandCategorySlot.SetActive(true);
            helpingHandAnimation.gameObject.SetActive(false);
        };
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        if (evt is TimeChannelStateChangedEvent)
        {
            var isFreezed = ServiceLocator.Find<LorviRa.Foundation.Base.TimeManagement.TimeManager>().IsChannelGloballyPaused(State_InGame.secondaryTimeChannel);
            // The fast-convert animation freezes exactly while the secondary time channel is
            // globally paused.
            fastConvertAnimation.freeze = isFreezed;
        }
    }

    public void StartPvpBackgroundAnimation()
    {
        pvpBackgroundSpine.AnimationState.SetAnimation(0, pvpBackgroundAnimationName, true);
    }

    public void StopPvpBackgroundAnimation()
    {
        // Clears track 0 to an empty animation with zero mix time.
        pvpBackgroundSpine.AnimationState.SetEmptyAnimation(0, 0);
    }
}
