/*
 * Base for anything that can hold a dragged food item, plus static lookups over every live
 * instance. Each instance joins the shared list in Awake and leaves it in OnDestroy. The finders
 * walk that list and skip the food's current owner. Subclasses override CanAccept, RemoveFood,
 * SetAnimationToGlow and the position, while AddFood here detaches the food from its previous
 * owner and records the new one.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FoodContainerPresenter : Base
{
    public RectTransform foodHolder;
    public float snapRadius = 10f;

    public virtual Vector2 foodPosition
    {
        get
        {
            // The position is the local position of the transform above parentRectTransform, plus
            // the holder's anchored offset: (100, 40) plus (0, 10) gives (100, 50).
            var position = (Vector2)parentRectTransform.parent.AsRectTransform().localPosition;
            return position + foodHolder.anchoredPosition ;
        }
    }

    public static List<FoodContainerPresenter> all = new List<FoodContainerPresenter>();

    private void Awake()
    {
        all.Add(this);
    }

    private void OnDestroy()
    {
        all.Remove(this);
        // Subclasses put their cleanup in InternalOnDestroy rather than redefining OnDestroy, so
        // removal from all still runs.
        InternalOnDestroy();
    }

    protected virtual void InternalOnDestroy()
    {
    }

    /// <summary>
    /// Returns false by default, so a plain container is never picked by the finders that check
    /// acceptance.
    /// </summary>
    public virtual bool CanAccept(FoodPresenter food)
    {
        return false;
    }

    public virtual void AddFood(FoodPresenter food)
    {
        // The previous owner is asked to release the food before owner is overwritten. On a first
        // placement owner is null and this step is skipped.
        if (food.owner != null)
        {
            food.owner.RemoveFood(food);
        }

        food.owner = this;
        Tutorial.Check(Tutorial.ConditionType.FoodAssigned, food.data, gameManager.TutorialSequenceNumber);
    }

    public virtual void RemoveFood(FoodPresenter food)
    {
    }

    public virtual void SetAnimationToGlow(bool isGlowing)
    {
    }

    /// <summary>
    /// Picks the nearest accepting container by holder position, then returns it only if it lies
    /// within its own snapRadius. For example, a nearest distance of 12 with radius 10 gives null.
    /// </summary>
    public static FoodContainerPresenter FindFoodContainer(FoodPresenter food, Vector2 pos)
    {
        FoodContainerPresenter container = null;
        var minDistance = float.MaxValue;
        foreach (var item in all)
        {
            if ((food.owner == item) || (!item.CanAccept(food)))
            {
                continue;
            }
            var distance = Vector2.Distance(pos, item.foodPosition);
            if (distance < minDistance)
            {
                container = item;
                minDistance = distance;
            }
        }
        return (container != null) && (minDistance <= container.snapRadius) ? container : null;
    }

    public static FoodContainerPresenter FindAcceptingFoodContainerOnDrop(FoodPresenter food, Vector2 pos)
    {
        FoodContainerPresenter container = null;

        foreach (var item in all)
        {
            if ((food.owner == item) || (!item.CanAccept(food)))
            {
                continue;
            }

            // There is no distance check here: when several rectangles contain the point, the one
            // latest in all wins.
            if (IsFoodInsideRect(item, food.rectTransform.position))
            {
                container = item;
            }
        }

        return container;
    }

    /// <summary>
    /// Uses the same hit test as above but ignores CanAccept, so it can return a container that
    /// would refuse the food.
    /// </summary>
    public static FoodContainerPresenter FindFoodContainerOnDrop(FoodPresenter food, Vector2 pos)
    {
        FoodContainerPresenter container = null;

        foreach (var item in all)
        {
            if (food.owner == item)
            {
                continue;
            }

            if (IsFoodInsideRect(item, food.rectTransform.position))
            {
                container = item;
            }
        }

        return container;
    }

    private static bool IsFoodInsideRect(FoodContainerPresenter container, Vector2 pos)
    {
        // The world point is converted into the container's local space before it is tested
        // against the container's rect.
        var localPoint = container.transform.InverseTransformPoint(pos);
        return container.rectTransform.rect.Contains(localPoint);
    }

    public static FoodContainerPresenter FindFoodContainer(Vector2 pos, System.Predicate<FoodContainerPresenter> match)
    {
        FoodContainerPresenter container = null;
        float minDistance = float.MaxValue;
        foreach (var item in all)
        {
            if (!match(item))
            {
                continue;
            }
            var distance = Vector2.Distance(pos, item.foodPosition);
            if (distance < minDistance)
            {
                container = item;
                minDistance = distance;
            }
        }
        return (container != null) && (minDistance <= container.snapRadius) ? container : null;
    }

    /// <summary>
    /// Returns every accepting container except the current owner. When none match, the list is
    /// empty, not null.
    /// </summary>
    public static List<FoodContainerPresenter> FindFoodContainer(FoodPresenter food)
    {
        List<FoodContainerPresenter> containers = new List<FoodContainerPresenter>();
        foreach (var item in all)
        {
            if (food.owner == item)
            {
                continue;
            }
            if (item.CanAccept(food))
            {
                containers.Add(item);
            }
        }

        return containers;
    }
}
