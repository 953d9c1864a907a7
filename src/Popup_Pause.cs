/*
 * Pause popup over the in-game state, plus the events it broadcasts when the player leaves it.
 * Setup pauses the game and fills the stage and energy labels. Each way out (resume, retry or
 * exit) unpauses, closes the popup through the base Back and then propagates a PauseMenuEvent
 * subclass on the EventManager.
 */
using TelreTro;
using LorviRa;
using LorviRa.Game.Gameplay;
using LorviRa.Presentation;

/// <summary>
/// eventType is a plain string; the subclasses pass the literal text "null", or "low_energy" for a
/// retry refused for lack of energy.
/// </summary>
class PauseMenuEvent : GameEvent
{
    public readonly string eventType;
    public PauseMenuEvent(string eventType)
    {
        this.eventType = eventType;
    }
}

class ResumeGameEvent : PauseMenuEvent { public ResumeGameEvent() : base("null") { } }
class RetryGameEvent : PauseMenuEvent { public RetryGameEvent(bool isSuccessful): base( isSuccessful? "null": "low_energy") { } }
class ExitKitchenEvent : PauseMenuEvent { public ExitKitchenEvent() : base("null") { } }

public class Popup_Pause : GameState
{
    public LocalText stageLabel, requiredEnergyLabel;

    public Popup_Pause Setup()
    {
        Base.gameManager.CurrentState.As<State_InGame>().SetGamePause(true);
        // Star is shown plus one, e.g. level 4 at star 0 reads 4-1.
        stageLabel.SetFormatetText(KitchenManager.level.levelRef.levelIndex + "-" + (KitchenManager.level.levelConfig.star + 1));
        SetRequiredEnergyNumber();
        ServiceLocator.Find<GameSoundService>().PlayPause();
        return this;
    }

    private void SetRequiredEnergyNumber()
    {
        var requiredEnergyNumber = KitchenManager.RequiredEnergy(KitchenManager.level);
        requiredEnergyLabel.SetText(requiredEnergyNumber.ToString());
    }

    //--------------------------
    // Events
    public void OnResumeButtonClick()
    {
        Back();
    }
    public void OnRetryButtonClick()
    {
        // When energy is enough but ConsumeEnergy returns false, neither branch's actions run and
        // the popup stays open and paused.
        if (KitchenManager.IsEnergyEnough())
        {
	        if (KitchenManager.ConsumeEnergy(a =>
	        {
	        }))
	        {
		        Base.gameManager.CurrentState.As<State_InGame>().SetGamePause(false);
		        // base.Back closes the popup without the override's ResumeGameEvent, so a retry
		        // sends only RetryGameEvent.
		        base.Back();
		        // Retry count, match id and levels played all advance before the kitchen is
		        // reloaded.
		        KitchenManagerUtility.retryNumber++;
		        Base.gameManager.analyticData.matchId++;
		        Base.gameManager.analyticData.levelsPlayed++;
		        KitchenManager.level.premiumIngredients.Clear();
		        KitchenManager.RemoveServeFromMatchList(Base.gameManager.serveConvertor);
		        KitchenManager.InitializeServeMatchList(Base.gameManager.serveConvertor);
		        ServiceLocator.Find<GameStateTransitionManager>().GoToKitchen();
		        ServiceLocator.Find<EventManager>().Propagate(new RetryGameEvent(true), this);
	        }
        }
        else
        {
            Base.gameManager.OpenPopup<Popup_Warning>().Setup();
            LevelData levelData = KitchenManager.level;
            AnalyticsManager.SendLowEnergyEventAdjust(AnalyticsEventType.LowEnergyPopupOpen, string.Empty,
                KitchenManager.RequiredEnergy(levelData).ToString(), "retry_stage");
	        // A refused retry leaves the pause popup and the pause in place and opens the warning
	        // on top.
	        ServiceLocator.Find<EventManager>().Propagate(new RetryGameEvent(false), this);
        }

    }
    public void OnExitButtonClick()
    {
        AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenClose, "Popup_Pause_ExitButton");
        // Kitchen time is accumulated and the profile saved before the state is unpaused and left.
        Base.gameManager.analyticData.timeInKitchen += KitchenManagerUtility.GetTimeInGame();
        Base.gameManager.SaveProfile();
        Base.gameManager.CurrentState.As<State_InGame>().SetGamePause(false);
        base.Back();
        ServiceLocator.Find<GameStateTransitionManager>().GoToMap(true);
        ServiceLocator.Find<EventManager>().Propagate(new ExitKitchenEvent(), this);
    }

    //-------------------------
    // Base
    public override void Back()
    {
        // Unpauses before closing, then announces the resume; the retry and exit paths call
        // base.Back directly to avoid this event.
        Base.gameManager.CurrentState.As<State_InGame>().SetGamePause(false);
        base.Back();
	    ServiceLocator.Find<EventManager>().Propagate(new ResumeGameEvent(), this);
    }
}
