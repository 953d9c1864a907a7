/*
 * Icon for a level's closing condition, which picks a sprite and label by the checker's concrete
 * type. Time conditions show their cap as minutes and seconds. Trash, missed-orders, burning and
 * orders conditions show an integer cap followed by "X", and any other checker type throws. The
 * type name is kept for OnClickIcon. It sends StagePopTime for time conditions and StagePopMission
 * for the rest.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TelreTro;
using LorviRa.Game.Gameplay;

namespace LorviRa.Presentation.LevelStartPresentation
{
    public class InLevelStartConditionIcon : Base
    {
        public Image icon;

        public LocalText label;

        [Header("Sprites")]
        public Sprite timeCondition;

        public Sprite trashCondition;

        public Sprite missedOrdersCondition;

        public Sprite burningCondition;

        public Sprite ordersCondition;

        private string conditionType = string.Empty;

        public InLevelStartConditionIcon Setup(ClosingConditionChecker closingCondition)
        {
            if (closingCondition is TimeClosingConditionChecker)
            {
                icon.sprite = timeCondition;
                SetTimeConditionLabel(closingCondition.As<TimeClosingConditionChecker>().GetCap());
            }
            else if (closingCondition is TrashClosingConditionChecker)
            {
                icon.sprite = trashCondition;
                SetConditionLabel(closingCondition.As<TrashClosingConditionChecker>().GetCap());
            }
            else if (closingCondition is MissedOrdersClosingConditionChecker)
            {
                icon.sprite = missedOrdersCondition;
                SetConditionLabel(closingCondition.As<MissedOrdersClosingConditionChecker>().GetCap());
            }
            else if (closingCondition is BurningClosingConditionChecker)
            {
                icon.sprite = burningCondition;
                SetConditionLabel(closingCondition.As<BurningClosingConditionChecker>().GetCap());
            }
            else
            {
                // An unrecognized checker throws before the icon or label changes, and
                // conditionType keeps its previous value.
                if (!(closingCondition is OrdersClosingConditionChecker))
                    throw new Exception("Closing condition is not a basic capped type " + closingCondition.GetType());

                icon.sprite = ordersCondition;
                SetConditionLabel(closingCondition.As<OrdersClosingConditionChecker>().GetCap());
            }

            conditionType = closingCondition.GetType().Name;
            return this;
        }

        private void SetTimeConditionLabel(float amount)
        {
            // The float cap is truncated to whole seconds; e.g. 125.7 becomes 125, giving "2:05".
            // Minutes don't wrap, so 3600 gives "60:00".
            int seconds = (int)amount % 60;
            label.SetText((int)amount / 60 + ":" + ((seconds < 10) ? ("0" + seconds) : seconds.ToString()));
        }

        private void SetConditionLabel(int amount)
        {
            // E.g. a cap of 3 shows "3X".
            label.SetText(amount + "X");
        }

        public void OnClickIcon()
        {
            // Compares against the stored class name; before any Setup the name doesn't match, so
            // the mission event is sent.
            if (conditionType == "TimeClosingConditionChecker")
            {
                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopTime, conditionType, null, null);
            }
            else
            {
                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopMission, conditionType, null, null);
            }
        }
    }
}
