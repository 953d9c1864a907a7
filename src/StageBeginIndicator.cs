/*
 * Shows the banner at the start of a stage: an icon and a localized sentence built from the win
 * target and the closing limit. It then runs a sequence of UnityEvents for moving in, idling, a
 * light sweep and moving out. Setup fills the content and fires onMoveIn, and Idle schedules
 * onLightMove one second later. A click or MoveOut fires onMoveOut, and Finish runs the callback
 * given to Setup and destroys the object.
 */
using LorviRa.Foundation.Unity;
using LorviRa.Game.Gameplay;
using TelreTro;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StageBeginIndicator : Base
{
    [Header("Win Condition")]
    public Image icon;
    public LocalText label;

    [Header("Closing Conditions")]
    public RectTransform conditionContent;
    public InGameConditionPresenter inGameConditionPrefab;

    [Header("Events")]
    public UnityEvent onMoveIn;
    public UnityEvent onIdle;
    public UnityEvent onLightMove;
    public UnityEvent onMoveOut;

    [Header("Sprites")]
    public Sprite coinIcon;
    public Sprite clocheIcon;

    private Action onFinish;

    public void Setup(LevelWinningController winningController, LevelClosingController closingController, Action onFinish)
    {
        this.onFinish = onFinish;

        var winConditionDescription = "";
        var requiredAmount = "";
        var closingAmount = "";

        var winCondition = winningController.WinCondition();
        // Only coin and delivery targets set the icon and the amount. Other condition types leave
        // the icon unchanged and the amount empty.
        switch (winCondition)
        {
            case CoinWinCondition _:
                requiredAmount = winCondition.As<CoinWinCondition>().RequiredAmount().ToString();
                this.icon.sprite = coinIcon;
                break;
            case DeliveryWinCondition _:
                requiredAmount = winCondition.As<DeliveryWinCondition>().RequiredAmount().ToString();
                this.icon.sprite = clocheIcon;
                break;
        }

        var closingConditionCheckers = closingController.ConditionCheckers();

        // Each matching checker overwrites the amount and the description, so when several match,
        // the last one in the list decides the text.
        foreach (var checker in closingConditionCheckers)
        {
            switch (checker)
            {
                case TimeClosingConditionChecker _:
                    float timeAmount = checker.As<TimeClosingConditionChecker>().GetCap();
                    // A cap in seconds becomes m:ss: 125 gives 2 minutes and 5 seconds, written
                    // 2:05, and 600 gives 10:00.
                    var seconds = (int)timeAmount % 60;
                    closingAmount = (int)(timeAmount / 60) + ":" + ((seconds < 10) ? "0" + seconds : seconds.ToString());
                    winConditionDescription = KitchenManagerUtility.GetTimeClosingConditionDescriptionForStageBegin();
                    break;
                case BasicCappedClosingConditionChecker<int> _:
                    closingAmount = checker.As<BasicCappedClosingConditionChecker<int>>().GetCap().ToString();
                    winConditionDescription = KitchenManagerUtility.GetOrdersClosingConditionDescriptionForStageBegin();
                    break;
            }
        }

        // The description is a format string in which {0} takes the required amount and {1} the
        // closing amount. It stays empty when no closing checker matched.
        label.SetText(string.Format(winConditionDescription, requiredAmount, closingAmount));

        onMoveIn.Invoke();
    }

    public void Idle()
    {

        ServiceLocator.Find<UnityClock>().Schedule(1f, onLightMove.Invoke, this);
    }

    public void OnClick()
    {
        MoveOut();
    }

    public void MoveOut()
    {
        onMoveOut.Invoke();
    }

    /// <summary>
    /// onFinish runs before Destroy, so the callback runs while this object still exists.
    /// </summary>
    public void Finish()
    {
        onFinish.Invoke();
        Destroy(gameObject);
    }
}
