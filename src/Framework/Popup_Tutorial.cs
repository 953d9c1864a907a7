using System.Collections.Generic;
using System.Linq;
using LorviRa;
using LorviRa.UserTutorial;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one Tutorial step at a time: its text, a dark background, and its focusable object lifted
/// above the background. A step ends through OnNext (a Hide condition in Tutorial.Check, a tap
/// where the step allows it, or its empty delay); then data.next is shown, or the popup closes.
/// </summary>
public class Popup_Tutorial : GameState
{
    public LocalText text;
    public GameObject textPanel;
    public GameObject nextLabel;
    public Image chefHead;
    public GameObject darkBackground;

    [HideInInspector]
    public Tutorial data;

    private float shownAt;
    private State_InGame pausedKitchen;
    private bool hintsStopped;
    private ConvertorPresenter tweakedConvertor;
    private readonly List<ElementHighlighter> highlighters = new List<ElementHighlighter>();
    private readonly List<ItemScaler> scalers = new List<ItemScaler>();
    private readonly List<GameObject> hiddenObjects = new List<GameObject>();

    public Popup_Tutorial Setup(Tutorial tutorial)
    {
        data = tutorial;
        shownAt = Time.time;

        var area = data.textArea;
        textPanel.SetActive(area.activate);
        if (area.activate)
        {
            text.SetText(area.Text);
            nextLabel.SetActive(area.nextLabel);
            if (area.chefHead != null)
            {
                chefHead.sprite = area.chefHead;
            }
        }

        darkBackground.SetActive(data.background.activate
            || data.focuseRectangle.activate
            || (data.emptyDelay.activate && data.emptyDelay.isDarkBackgroundActive)
            || (data.focusableObject.activate && data.focusableObject.isDarkBackgroundActive));

        Highlight(data.focusableObject);
        HideTaggedObjects(data.hiddenObjects.tags);

        if (data.grants.items != null)
        {
            data.grants.items.ForEach(x => x.Grant("Tutorial"));
        }

        var kitchen = gameManager.CurrentState as State_InGame;
        if (kitchen != null)
        {
            if (data.isWaitingTimeStopped)
            {
                kitchen.PauseCustomerWaiting();
                pausedKitchen = kitchen;
            }
            if (data.isDynamicHintStopped)
            {
                kitchen.StopDynamicHinting();
                hintsStopped = true;
            }
            if (data.convertorTweak.isActive)
            {
                tweakedConvertor = kitchen.GetConvertorObjectFor(data.convertorTweak.convertorConfig);
                if (tweakedConvertor != null)
                {
                    tweakedConvertor.SetConvertorTimeModifier(data.convertorTweak.convertSpeedModifier);
                }
            }
        }

        if (data.emptyDelay.activate)
        {
            Invoke(nameof(OnDelayEnded), data.emptyDelay.duration);
        }
        return this;
    }

    /// <summary>
    /// Ends the step shown: marks it used, reports it, finishes the tutorial sequence when the step
    /// says so, then shows the next step or closes.
    /// </summary>
    public void OnNext()
    {
        var finished = data;
        EndStep();
        finished.IsUsed = true;
        AnalyticsManager.SendTutorialEventAdjust(finished.id, ((int)(Time.time - shownAt)).ToString());

        if (finished.tutorialFinish)
        {
            FinishSequence();
        }

        if (finished.next != null)
        {
            Setup(finished.next);
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// A tap on the popup moves on when the step asks for a tap.
    /// </summary>
    public void OnClickBackground()
    {
        if ((data.background.activate && data.background.tapToGo)
            || (data.focuseRectangle.activate && data.focuseRectangle.tapToGo)
            || (data.textArea.activate && data.textArea.nextLabel))
        {
            OnNext();
        }
    }

    /// <summary>
    /// The back button cannot skip the tutorial.
    /// </summary>
    public override void Back()
    {
    }

    protected override void OnPostClosed()
    {
        EndStep();
    }

    private void OnDelayEnded()
    {
        OnNext();
    }

    /// <summary>
    /// Lifts every object the step focuses above the dark background, pulsing it if the step asks.
    /// Their buttons keep their own listeners, whose Tutorial.Check ends the step.
    /// </summary>
    private void Highlight(Tutorial.FocusableObject focusable)
    {
        if (!focusable.activate)
        {
            return;
        }
        var targets = FindTargets(focusable);
        if (targets.Count == 0)
        {
            Debug.LogWarningFormat("Tutorial {0}: nothing to focus of type {1}", data.id, focusable.type);
        }
        foreach (var target in targets)
        {
            if (target.GetComponent<ElementHighlighter>() == null)
            {
                highlighters.Add(target.AddComponent<ElementHighlighter>().Setup(null, false, false));
            }
            if (focusable.isScaleActive)
            {
                var scaler = target.AddComponent<ItemScaler>();
                scaler.HighlightUsingDOTween();
                scalers.Add(scaler);
            }
        }
    }

    /// <summary>
    /// The kitchen objects showing the step's item (a category's box, the order for a food), the
    /// ones GameEntityFinder knows (convertors, burnt food, trash), or else the objects with the
    /// step's tag.
    /// </summary>
    private static List<GameObject> FindTargets(Tutorial.FocusableObject focusable)
    {
        var item = focusable.targetItem;
        var targets = new List<GameObject>();
        switch (focusable.type)
        {
            case Tutorial.FocusableObject.Type.CategorySlot:
                targets.AddRange(FindObjectsOfType<InGameCategorySlot>().Where(x => x.categoryRef == item).Select(x => x.gameObject));
                break;
            case Tutorial.FocusableObject.Type.OrderSlot:
                targets.AddRange(FindObjectsOfType<OrderSlotPresenter>().Where(x => x.order != null && x.order.recipe.food == item).Select(x => x.gameObject));
                break;
            default:
                targets.AddRange(new GameEntityFinder().FindFocusableObject(focusable));
                break;
        }
        if (targets.Count == 0 && !string.IsNullOrEmpty(focusable.tag))
        {
            targets.AddRange(GameObject.FindGameObjectsWithTag(focusable.tag));
        }
        return targets;
    }

    private void HideTaggedObjects(List<string> tags)
    {
        if (tags == null)
        {
            return;
        }
        foreach (var tag in tags)
        {
            foreach (var obj in GameObject.FindGameObjectsWithTag(tag))
            {
                obj.SetActive(false);
                hiddenObjects.Add(obj);
            }
        }
    }

    /// <summary>
    /// Undoes what the step changed; running it twice does nothing more.
    /// </summary>
    private void EndStep()
    {
        CancelInvoke(nameof(OnDelayEnded));
        highlighters.ForEach(x => { if (x != null) x.Destroy(); });
        highlighters.Clear();
        scalers.ForEach(x => { if (x != null) x.Destroy(); });
        scalers.Clear();
        hiddenObjects.ForEach(x => { if (x != null) x.SetActive(true); });
        hiddenObjects.Clear();
        if (tweakedConvertor != null)
        {
            tweakedConvertor.SetConvertorTimeModifier(1f);
        }
        tweakedConvertor = null;
        if (pausedKitchen != null)
        {
            pausedKitchen.ResumeCustomerWaiting();
        }
        pausedKitchen = null;
        var kitchen = gameManager.CurrentState as State_InGame;
        if (hintsStopped && kitchen != null)
        {
            kitchen.StartDynamicHinting();
        }
        hintsStopped = false;
    }

    /// <summary>
    /// The tutorial sequence is over: in the kitchen the level's status update does it, elsewhere
    /// the sequence is marked used and the next one begins.
    /// </summary>
    private void FinishSequence()
    {
        var kitchen = gameManager.CurrentState as State_InGame;
        if (kitchen != null)
        {
            kitchen.UpdateTutorialStatus();
        }
        else
        {
            Tutorial.SetSequenceTutorialToUsed(gameManager.TutorialSequenceNumber);
            gameManager.TutorialSequenceNumber++;
        }
    }
}
