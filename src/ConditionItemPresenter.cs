/*
 * Shows one level condition as an icon plus a number label. When clicked, it opens a tooltip with
 * the condition's localized description and sends an analytics event.
 */
using System;
using LorviRa;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

public class ConditionItemPresenter : Base
{
    public Image image;
    public Text numberLabel;

    ConditionConfig data;

    public ConditionItemPresenter Setup(ConditionConfig condition)
    {
        data = condition;
        image.sprite = data.icon;


        // The label shows the combo threshold with an X suffix for the two combo types, shows the
        // waste limit for WastePenalty, and is cleared for OverCooking. Every other type keeps
        // whatever text the label already had.
        if (data.type == ConditionConfig.Type.DeliveryCombo)
        {
            numberLabel.SetTextAndWrap(data.As<DeliveryCombo>().minComboWinning.ToString() + "X");
        }
        else if (data.type == ConditionConfig.Type.ActiveConvertorCombo)
        {
            numberLabel.SetTextAndWrap(data.As<ActiveConvertorCombo>().minActiveWinning.ToString() + "X");
        }
        else if (data.type == ConditionConfig.Type.WastePenalty)
        {
            numberLabel.SetTextAndWrap(data.As<WastePenalty>().maxWasteUnit.ToString());
        }
        else if (data.type == ConditionConfig.Type.OverCooking)
        {
            numberLabel.SetTextAndWrap(string.Empty);
        }

        return this;
    }

    public void OnClick()
    {
        gameManager.OpenPopup<Popup_Tooltip>().Setup(rectTransform.position, data.Description);
        AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopMission, data.type.ToString(),
            data.displayName_en, null);
    }
}
