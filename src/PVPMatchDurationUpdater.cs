/*
 * Measures match duration from the system clock. Start records the start time and registers with
 * the general gameplay time channel, and Stop unregisters. Start must run before any update, since
 * it sets systemClock.
 */
using System;
using LorviRa.Foundation.Base;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Game.Gameplay;

internal class PVPMatchDurationUpdater : Updatable
{
    private LevelStateController stateController;
    private DateTime startTime;
    private SystemClock systemClock;

    public PVPMatchDurationUpdater(LevelStateController stateController)
    {
        this.stateController = stateController;
    }

    public void UpdateTime(float dt)
    {
        // Ignores dt and takes the elapsed time from the clock. For example, 90 seconds after
        // startTime it writes 90f, including any time updates were not delivered.
        stateController.elapsedTime.SetValue((float)systemClock.CurrentDate().Subtract(startTime).TotalSeconds);
    }

    public void Start()
    {
        systemClock = ServiceLocator.Find<SystemClock>();

        startTime = systemClock.CurrentDate();
        ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.generalGameplayTimeChannel);
    }

    internal void Stop()
    {
        ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
    }
}
