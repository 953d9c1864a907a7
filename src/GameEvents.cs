/*
 * Defines the kitchen's game events and InGameCategorySlot, a tappable ingredient category. Setup
 * or SetupHelpingHand stores a click callback, registers the slot with the EventManager and builds
 * the list of visible ingredients. On a tap or a refrigerator door open, the slot broadcasts
 * InGameCategorySlotEvent and IngredientCategoryOpenedEvent, then hands its list and category to
 * the callback. When a registered slot receives InGameCategorySlotEvent, it drops its highlight
 * material and scale, which clears the previous selection.
 */
using Spine.Unity;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FMODUnity;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Tween = DG.Tweening.Tween;
using LorviRa.Game.Gameplay;
using LorviRa.Foundation.Base;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Linq;
using LorviRa;
public class MegaIngredientFoundEvent : GameEvent
{
    public readonly int megaIngredientId;

    public MegaIngredientFoundEvent(int megaIngredientId)
    {
        this.megaIngredientId = megaIngredientId;
    }
}
public class MegaRecipeFoundEvent : GameEvent
{
    public readonly int regionId;
    public readonly int megaRecipeId;

    public MegaRecipeFoundEvent(int regionId, int megaRecipeId)
    {
        this.regionId = regionId;
        this.megaRecipeId = megaRecipeId;
    }
}
public class StageFinishEvent: GameEvent
{
    public readonly int regiondId;
    public readonly int levelId;
    public readonly int starNumber;
    public readonly bool winState;
    /// <summary>
    /// The constructor always overwrites this initializer with its type argument.
    /// </summary>
    public readonly LevelConfig.Type levelType = LevelConfig.Type.Normal;

    /// <summary>
    /// Parameters map by position: stage goes to regiondId, level to levelId, star to starNumber
    /// and isWon to winState.
    /// </summary>
    public StageFinishEvent(int stage, int level, int star,LevelConfig.Type type, bool isWon)
    {
        regiondId = stage;
        levelId = level;
        starNumber = star;
        levelType = type;
        winState = isWon;
    }
}
public class UserLevelUpEvent : GameEvent
{
    public readonly int userLevel;
    public UserLevelUpEvent(int level)
    {
        userLevel = level;
    }
}

/// <summary>
/// Base for the open and closed events, so a listener can read which slot raised either one.
/// </summary>
public abstract class IngredientCategoryEvent : GameEvent
{
    public readonly InGameCategorySlot categorySlot;
    public IngredientCategoryEvent(InGameCategorySlot categorySlot) { this.categorySlot = categorySlot; }
}

public class IngredientCategoryOpenedEvent : IngredientCategoryEvent
{
    public IngredientCategoryOpenedEvent(InGameCategorySlot categorySlot) : base(categorySlot) { }
}

public class IngredientCategoryClosedEvent : IngredientCategoryEvent
{
    public IngredientCategoryClosedEvent(InGameCategorySlot categorySlot) : base(categorySlot) { }
}

public class InGameCategorySlot : Base, EventListener
{
    public SkeletonGraphic skeletonGraphic;
    public InGameRefrigerator refrigerator;
    public CategoryConfig categoryRef;
    [Space(10)]
    public UnityEvent onDisableCategory;
    [Header("Sound")]
    [SerializeField]
    private StudioEventEmitter selectEventemitter;

    public string idleAnimationName = string.Empty;
    public string selectAnimationName = string.Empty;
    /// <summary>
    /// Holds only ingredients that pass KitchenManager.IsIngredientVisible, in the order they were
    /// sorted. Both setup methods append to it and neither clears it.
    /// </summary>
    private List<FoodConfig> categoryIngredients = new List<FoodConfig>();
    /// <summary>
    /// Stays null until a setup method runs. OnSelect and OnOpenRefrigerator call it without a null
    /// check.
    /// </summary>
    private Action<List<FoodConfig>, CategoryConfig> onClickCategory;

    /// <summary>
    /// Registration here is paired with UnRegister in OnDestroy. The idle animation loops on track
    /// 0 only when a name is set.
    /// </summary>
    public void Setup(Action<List<FoodConfig>, CategoryConfig> action)
    {
        onClickCategory = action;
        ServiceLocator.Find<EventManager>().Register(this);
        if (!MonoEx.IsNullOrEmpty(idleAnimationName))
        {
            skeletonGraphic.AnimationState.SetAnimation(0, idleAnimationName, true);
        }
        // Sorting comes before the loop, so categoryIngredients keeps the config's sorted order.
        categoryRef.SortIngredients();
        foreach (var ingredient in categoryRef.ingredients)
        {
            if (KitchenManager.IsIngredientVisible(ingredient.ingredient))
            {
                categoryIngredients.Add(ingredient.ingredient);
            }
        }
        // A category with no visible ingredients fires onDisableCategory. Its OnSelect and
        // OnOpenRefrigerator then return early.
        if(categoryIngredients.Count == 0)
        {
            onDisableCategory.Invoke();
        }
    }

    /// <summary>
    /// Uses the caller's list instead of categoryRef.ingredients and reorders that list in place.
    /// It never invokes onDisableCategory, even when nothing is visible.
    /// </summary>
    public void SetupHelpingHand(List<CategoryConfig.IngredientPlace> ingredients, Action<List<FoodConfig>, CategoryConfig> action)
    {
        onClickCategory = action;
        ServiceLocator.Find<EventManager>().Register(this);
        if (!MonoEx.IsNullOrEmpty(idleAnimationName))
        {
            skeletonGraphic.AnimationState.SetAnimation(0, idleAnimationName, true);
        }

        // Sorts ascending by priority. For example, priorities 3, 1, 2 become 1, 2, 3.
        ingredients.Sort((x, y) => x.priority - y.priority);
        foreach (var ingredient in ingredients)
        {
            if (KitchenManager.IsIngredientVisible(ingredient.ingredient))
            {
                categoryIngredients.Add(ingredient.ingredient);
            }
        }
    }

    void OnDestroy()
    {
        ServiceLocator.Find<EventManager>().UnRegister(this);
    }

    public void OnSelect(int index)
    {
        if (categoryIngredients.Count == 0)
        {
            return;
        }

        // The reset broadcast goes out before the highlight below is applied. If delivery is
        // synchronous, this slot's own OnEvent reset runs first and does not undo the new
        // highlight.
        ServiceLocator.Find<EventManager>().Propagate(new InGameCategorySlotEvent(), this);
        ServiceLocator.Find<EventManager>().Propagate(new IngredientCategoryOpenedEvent(this),this);
        if (selectEventemitter != null && selectEventemitter.Event.HasContent())
        {
            selectEventemitter.Play();
        }
        // Selecting a shelf slot closes any open refrigerator door first.
        refrigerator.CloseDoors();
        if (!MonoEx.IsNullOrEmpty(selectAnimationName))
        {
            skeletonGraphic.AnimationState.SetAnimation(0, selectAnimationName, false);
            // The parent is scaled up while selected. OnEvent scales it back to 1.
            skeletonGraphic.transform.parent.transform.localScale = new Vector3(1.13f, 1.13f, 1.13f);
            // Each selection creates a fresh copy of the glow material before setting Top and
            // Bottom on it.
            skeletonGraphic.material = new Material(gameManager.glowSpineMaterial);
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
            // Sets a vertical band around the slot's screen position. For example, y = 500 gives
            // Top 530 and Bottom 464.
            float top = screenPosition.y + 30;
            float bottom = screenPosition.y - 36;
            // On OpenGL ES 2 devices, both values are replaced with -1.
            if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2)
            {
                top = -1;
                bottom = -1;
            }
            skeletonGraphic.material.SetFloat("Top", top);
            skeletonGraphic.material.SetFloat("Bottom", bottom);
        }

        // The callback runs after the events and the highlight. It receives the same list instance
        // the slot keeps.
        onClickCategory(categoryIngredients, categoryRef);

        Tutorial.Check(Tutorial.ConditionType.Tap, categoryRef, gameManager.TutorialSequenceNumber);
        AnalyticsManager.SendKitchenEventAdjust(LorviRa.AnalyticsEventType.KitchenTap, gameObject.tag);

        // Unity calls OnTrashCancel on every script on this object and its ancestors that defines
        // it.
        SendMessageUpwards("OnTrashCancel");
    }

    /// <summary>
    /// An index of 1 opens the upper door and 2 opens the lower door. Any other value opens no door
    /// but still sends the events and calls the callback. Door sounds come from the refrigerator,
    /// not the slot's emitter.
    /// </summary>
    public void OnOpenRefrigerator(int index)
    {
        if (categoryIngredients.Count == 0)
        {
            return;
        }

        if (index == 1)
        {
            refrigerator.OpenUpDoor();
        }
        else if (index == 2)
        {
            refrigerator.OpenDownDoor();
        }

        ServiceLocator.Find<EventManager>().Propagate(new InGameCategorySlotEvent(), this);
        ServiceLocator.Find<EventManager>().Propagate(new IngredientCategoryOpenedEvent(this),this);
        onClickCategory(categoryIngredients, categoryRef);
        AnalyticsManager.SendKitchenEventAdjust(LorviRa.AnalyticsEventType.KitchenTap, gameObject.tag);

        Tutorial.Check(Tutorial.ConditionType.Tap, categoryRef, gameManager.TutorialSequenceNumber);

        SendMessageUpwards("OnTrashCancel");
    }


    /// <summary>
    /// Checks only the visible ingredients collected during setup, not the whole category config.
    /// </summary>
    public bool HasFood(FoodConfig food)
    {
        return categoryIngredients.Contains(food);
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        if (evt is InGameCategorySlotEvent)
        {
            // Only slots tagged Carbo, Greens, Stuffings or Nuts that hold ingredients reset.
            // Setting the material to null returns the graphic to its default material.
            if (gameObject.tag == "Carbo" || gameObject.tag == "Greens" || gameObject.tag == "Stuffings" || gameObject.tag == "Nuts")
            {
                if (categoryIngredients.Count != 0)
                {
                    skeletonGraphic.material = null;
                    skeletonGraphic.transform.parent.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }
    }
}
