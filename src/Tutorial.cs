/*
 * Each Tutorial asset describes one tutorial step: its level and sequence, the UI pieces to show,
 * and the conditions that trigger it. Game code reports events through the static Check overloads.
 * These look for an unused matching condition in the open Popup_Tutorial's tutorial, or, when no
 * popup is open, in the loaded tutorials of the given sequence; TutorialAction then opens or
 * advances the popup. Whether a tutorial was shown is kept in player prefs under its id. Each
 * condition's IsUsed lives only in memory and is cleared when All first loads.
 */
using Kitchen.Configuration;
using TelreTro;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Tutorial")]
public class Tutorial : ScriptableObject
{
    /// <summary>
    /// Serves as the player prefs key behind IsUsed and as the sort key for All, so tutorials that
    /// share an id also share their shown state.
    /// </summary>
    [InspectorButton(100, "Generate Id", "GenerateId")]
    public int id;
    public LevelConfig level;
    /// <summary>
    /// Compared with the caller's sequence number only when no tutorial popup is open.
    /// </summary>
    public int sequenceNumber = -1;
    public Tutorial next;
    public bool isWaitingTimeStopped;
    public bool isDynamicHintStopped;
    public bool tutorialFinish;
    public bool disableStageBegin;
    public DragItems dragItems;
    public HandyPointer handyPointer;
    public Background background;
    public FocuseRectangle focuseRectangle;
    public FocusableObject focusableObject;
    public GoToShopItem goToShopItem;
    public EmptyDelay emptyDelay;
    public TextRectangle textArea;
    public HiddenObjects hiddenObjects;
    public Grants grants;
    public ConvertorTweak convertorTweak;
    public float foodLifeTimeCoefficient = 1.0f;
    public List<Condition> condition = new List<Condition>();

    public bool IsUsed
    {
        // Only a stored value of 1 counts as shown.
        get { return PlayerPrefsEx.GetInt(id.ToString()) == 1; }
        set { PlayerPrefsEx.SetInt(id.ToString(), value == true ? 1 : 0); }
    }

    public void Display()
    {
        // A tutorial already marked as shown is logged and not reopened.
        if (IsUsed == true)
        {
            Debug.LogErrorFormat("The tutorial {0} is already used.", id);
            return;
        }

        Base.gameManager.OpenPopup<Popup_Tutorial>().Setup(this);
    }

    public void Hide()
    {
        // Advances only when the current popup, taken as a Popup_Tutorial, is showing this asset.
        var popup = MonoEx.As<Popup_Tutorial>(Base.gameManager.CurrentPopup);
        if (popup != null && popup.data == this)
            popup.OnNext();
    }

    public Condition FindCondition(ConditionType conditionType, string tag)
    {
        // List.Find returns the first unused condition of this type whose tag matches exactly, or
        // null if there is none.
        return condition.Find(x => x.IsUsed == false && x.Type == conditionType && x.tag == tag);
    }

    public Condition FindCondition(ConditionType conditionType, int levelIndex, int star)
    {
        return condition.Find(x => x.IsUsed == false && x.Type == conditionType && x.levelIndex == levelIndex && x.star == star);
    }

    private Condition FindCondition(ConditionType conditionType, UnityEngine.Object item)
    {
        // The item is matched by equality with the given object, so the condition must reference
        // that same object.
        return condition.Find(x => x.IsUsed == false && x.Type == conditionType && x.item == item);
    }

    /// <summary>
    /// Loaded on first access and kept in this static field afterwards.
    /// </summary>
    static List<Tutorial> all = null;
    public static List<Tutorial> All
    {
        get
        {
            if (all == null)
            {
                all = new List<Tutorial>(Resources.LoadAll<Tutorial>("GameObjects/Tutorials"));
                // Sorted by ascending id; for example, ids 7 and 3 give 4, so 3 comes first. This
                // order decides which tutorial Check picks when several match.
                all.Sort((x, y) => x.id - y.id);
                // Condition.IsUsed is a property, which Unity does not serialize, so clearing it
                // here makes every condition start as unused when the list is built.
                foreach (var t in all)
                    foreach (var c in t.condition)
                        c.IsUsed = false;
            }
            return all;
        }
    }

    public static bool Check(ConditionType conditionType, string tag, int sequenceNumber)
    {
        // cond and tutorial stay null unless a match is found, in which case TutorialAction
        // returns false.
        var cond = null as Condition;
        Tutorial tutorial = null;
        var popup = Base.gameManager.GetPopupInstance<Popup_Tutorial>();
        // The first tutorial in id order with this sequence number and a matching unused condition
        // wins. cond is filled in by the lambda as the search runs, and && keeps FindCondition
        // from running for tutorials of other sequences.
        if (popup == null)
            tutorial = All.Find(x => x.sequenceNumber == sequenceNumber && (cond = x.FindCondition(conditionType, tag)) != null);
        else
        {
            // While a tutorial popup is open, only its tutorial is searched and sequenceNumber is
            // ignored.
            cond = popup.data.FindCondition(conditionType, tag);
            if (cond != null)
                tutorial = popup.data;
        }
        return TutorialAction(tutorial, cond);
    }

    public static bool Check(ConditionType conditionType, int levelIndex, int star, int sequenceNumber)
    {
        var cond = null as Condition;
        Tutorial tutorial = null;
        var popup = Base.gameManager.GetPopupInstance<Popup_Tutorial>();
        if (popup == null)
            tutorial = All.Find(x => x.sequenceNumber == sequenceNumber && (cond = x.FindCondition(conditionType, levelIndex, star)) != null);
        else
        {
            cond = popup.data.FindCondition(conditionType, levelIndex, star);
            if (cond != null)
                tutorial = popup.data;
        }
        return TutorialAction(tutorial, cond);
    }

    public static bool Check(ConditionType conditionType, UnityEngine.Object item, int sequenceNumber)
    {
        var cond = null as Condition;
        Tutorial tutorial = null;
        var popup = Base.gameManager.GetPopupInstance<Popup_Tutorial>();
        if (popup == null)
            tutorial = All.Find(x => x.sequenceNumber == sequenceNumber && (cond = x.FindCondition(conditionType, item)) != null);
        else
        {
            cond = popup.data.FindCondition(conditionType, item);
            if (cond != null)
                tutorial = popup.data;
        }
        return TutorialAction(tutorial, cond);
    }

    private static bool TutorialAction(Tutorial tutorial, Condition cond)
    {        
        if (tutorial != null && cond != null)
        {
            var popup_TutorialInstance = Base.gameManager.GetPopupInstance<Popup_Tutorial>();
            // Show acts only when no tutorial popup is open, and Hide only when one is; other
            // pairings do nothing but still return true.
            if (popup_TutorialInstance == null)
            {
                // Display still refuses a tutorial already marked as shown, so Show on a used
                // tutorial has no effect.
                if (cond.action == ActionType.Show)
                    tutorial.Display();
            }
            else if (cond.action == ActionType.Hide)
            {
                if (popup_TutorialInstance.data == tutorial)
                    popup_TutorialInstance.OnNext();
            }
            return true;
        }
        return false;
    }

    public static void SetLevelTutorialToUsed(LevelConfig level)
    {
        // Tutorials whose level is this asset are marked as shown, so Display will refuse them.
        var tutorials = All.FindAll((Tutorial x) => x.level == level);
        foreach (var t in tutorials)
            t.IsUsed = true;
    }

    public static void SetSequenceTutorialToUsed(int sequenceNumber)
    {
        var tutorials = All.FindAll((Tutorial x) => x.sequenceNumber == sequenceNumber);
        foreach (var t in tutorials)
            t.IsUsed = true;
    }

    public static void ResetTutorial()
    {
        // Clears the shown flag on every loaded tutorial; condition flags stay as they are.
        All.ForEach(x => x.IsUsed = false);
    }

    public static void ResetSequence(int sequenceNumber)
    {
        // The reverse of SetSequenceTutorialToUsed: tutorials in this sequence become unshown and
        // can be displayed again.
        All.FindAll(x => x.sequenceNumber == sequenceNumber)
            .ForEach(t => t.IsUsed = false);
    }

    public enum ConditionType
    {
        Null,
        FoodAssigned,
        ConvertorIsReady,
        ConvertorStarted,
        ConvertorFinished,
        Tap,
        ButtonPressed,
        LevelWin,
        OrderShow,
        OrderDelivered,
        FoodBurned,
        PowerUpExecuted,
        TutorialStart,
        ShopItemStart,
        KitchenStart,
        PvpAvailable
    }

    public enum ActionType { Show, Hide }

    [Serializable]
    public class Condition
    {
        public ConditionType Type;
        public bool IsUsed { get; set; }
        /// <summary>
        /// levelIndex and star must both equal the values passed to the level-and-star Check
        /// overload.
        /// </summary>
        public int levelIndex;
        public int star;
        [TagSelector]
        public string tag = string.Empty;
        public UnityEngine.Object item;
        public ActionType action;
    }

    [Serializable]
    public class DragItems
    {
        public bool activate;
        public UnityEngine.Object source;
        public UnityEngine.Object destination;
    }

    [Serializable]
    public class Background
    {
        public bool activate;
        public bool tapToGo;
    }

    [Serializable]
    public class FocuseRectangle
    {
        public bool activate;
        public bool tapToGo;
        public bool handClicking;
        public Anchor anchor;
        public Rect rectangle;
    }

    [Serializable]
    public class FocusableObject
    {
        public enum Type
        {
            Food, 
            Convertor,
            OrderSlot,
            Button, 
            PowerUp,
            ShopItem,
            PremiumIngredientItem,
            LevelPin,
            CategorySlot,
            BurntFood,
            Trash
        }

        public bool activate;
        public Type type;
        public UnityEngine.Object targetItem;
        public bool handClicking;
        public bool isDarkBackgroundActive;
        public bool isScaleActive;
        public float scaleFactor = 1.2f;
        public float animationSpeed = 1f;

        [TagSelector]
        public string tag = string.Empty;
    }
    
    [Serializable]
    public class GoToShopItem
    {
        public bool activate;
        public ConvertorConfig.Type convertorType;
    }

    [Serializable]
    public class EmptyDelay
    {
        public bool activate;
        public bool isDarkBackgroundActive;
        public float duration = 1;
    }

    [Serializable]
    public class HandyPointer
    {
        public bool activate;
        public float speed = 1;
    }

    [Serializable]
    public class TextRectangle
    {
        public bool activate;
        public Anchor anchor;
        public Rect rectangle;
        public bool nextLabel;
        public bool flip;
        public Sprite chefHead;
        [TextArea(2, 5)] public string text;
        [TextArea(2, 5)] public string text_en;

        public string Text
        {
            // Uses text_en when the language is English, and text for any other language.
            get
            {
                if (LocalizationService.IsEnglish)
                    return text_en;
                else
                    return text;
            }
        }
    }

    [Serializable]
    public class Chef
    {
        public bool activate = true;
        public Anchor anchor;
        public ChefSize size;
        public ChefCharacterAssembelyConfig assembelyConfig;
        public Vector2 position;
    }

    [Serializable]
    public struct ConvertorTweak
    {
        public bool isActive;
        public ConvertorConfig convertorConfig;
        public float convertSpeedModifier;
    }

    [Serializable]
    public struct HiddenObjects
    {
        [TagSelector]
        public List<string> tags;
    }

    [Serializable]
    public struct Grants
    {
        public List<GrantableItemInfo> items;
    }

    public enum Anchor { Center, Top, Bottom }
    public enum ChefSize { Small, Big }
}
