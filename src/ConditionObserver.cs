/*
 * Answers which conditions are in play for the current level. Setup stores the level's condition
 * list, and each query searches it by condition type, returning the first match, a flag or a setup
 * value. Two of the queries also reset combo multiplier properties to 1, so they double as
 * per-level initialization and should run before those multipliers are read. A null list makes
 * every query report the condition as absent. Two int-carrying UnityEvents and an active-combo
 * presenter reference are exposed as public fields.
 */
using UnityEngine;
using System.Collections.Generic;
using TelreTro;
using UnityEngine.Events;

public class ConditionObserver : Base
{
    /// <summary>
    /// Within this class, these multipliers are only ever set to 1, by the setup queries.
    /// </summary>
    public int maxDeliveryComboMultiplier { get; set; }

    public int activeConvertorComboMultiplier { get; set; }

    public int maxActiveConvertorComboMultiplier { get; set; }

    public int maxWastePenaltyMultiplier { get; set; }

    public ComboEvent activeComboEvent = new ComboEvent();
    public ComboEvent deliveryComboEvent = new ComboEvent();

    List<ConditionConfig> conditions = new List<ConditionConfig>();

    public ActiveComboPresenter activeComboPresenter;

    public ConditionObserver Setup(List<ConditionConfig> levelConditions)
    {
        // The list is kept by reference, not copied, so later changes to the level's list are seen
        // by every query.
        conditions = levelConditions;
        return this;
    }

    /// <summary>
    /// Returns -1 both for a null list and for a level without a DeliveryCombo.
    /// </summary>
    public int DeliveryComboSetup()
    {
        if (conditions == null)
        {
            return -1;
        }

        var deliveryComboCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.DeliveryCombo);
        if (deliveryComboCondition != null)
        {
            maxDeliveryComboMultiplier = 1; // hamishe az 1 shroo mishe
            return deliveryComboCondition.As<DeliveryCombo>().hotBout;
        }

        return -1;
    }

    /// <summary>
    /// Returns the DeliveryCombo asset itself, or null when the list is null or holds no such
    /// condition.
    /// </summary>
    public ConditionConfig GetDeliveryComboCondition()
    {
        if (conditions == null)
        {
            return null;
        }

        var deliveryComboCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.DeliveryCombo);
        return deliveryComboCondition;
    }


    /// <summary>
    /// Besides answering, this resets both active-convertor multipliers to 1 when the condition
    /// exists. When it does not, they keep their previous values.
    /// </summary>
    public bool IsActiveConvertorComboActive()
    {
        if (conditions == null)
        {
            return false;
        }

        var activeConvertorComboCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.ActiveConvertorCombo);
        if (activeConvertorComboCondition != null)
        {
            activeConvertorComboMultiplier = 1; // hamishe az 1 shroo mishe
            maxActiveConvertorComboMultiplier = 1;


            return true;
        }

        return false;
    }

    public ConditionConfig GetActiveConvertorComboCondition()
    {
        if (conditions == null)
        {
            return null;
        }

        var activeConvertorComboCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.ActiveConvertorCombo);
        return activeConvertorComboCondition;
    }

    public bool IsNoRecipeActive()
    {
        if (conditions == null)
        {
            return false;
        }

        var noReciceCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.NoRecipe);
        if (noReciceCondition != null)
        {
            return true;
        }

        return false;
    }
    
    // zabale
    public bool IsNoTrashActive()
    {
        if (conditions == null)
        {
            return false;
        }

        var noTrashCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.NoTrash);
        if (noTrashCondition != null)
        {
            return true;
        }

        return false;
    }

    public bool IsWastePenaltyActive()
    {
        if (conditions == null)
        {
            return false;
        }

        var wastePenaltyCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.WastePenalty);
        if (wastePenaltyCondition != null)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Returns the WastePenalty asset itself rather than a value, or null when it is absent.
    /// </summary>
    public ConditionConfig WastePenaltySetup()
    {
        if (conditions == null)
        {
            return null;
        }

        var wastePenalty =
            conditions.Find(x => x.type == ConditionConfig.Type.WastePenalty);
        return wastePenalty;
    }

    public bool IsConvertorInstantfinishActive()
    {
        if (conditions == null)
        {
            return false;
        }

        var convertorInstantfinishCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.ConvertorInstantFinish);
        if (convertorInstantfinishCondition != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the level has either an OverCooking or a WastePenalty condition, so a
    /// waste-penalty level also reports overcooking as active.
    /// </summary>
    public bool IsOverCookingActive()
    {
        if (conditions == null)
        {
            return false;
        }
        var overCookingActiveCondition =
            conditions.Find(x => x.type == ConditionConfig.Type.OverCooking);
        var overCookingActiveConditionTrash =
            conditions.Find(x => x.type == ConditionConfig.Type.WastePenalty);

        if (overCookingActiveCondition != null || overCookingActiveConditionTrash !=null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A concrete subclass lets Unity serialize an int-carrying UnityEvent.
    /// </summary>
    public class ComboEvent : UnityEvent<int>
    {
    }
}
