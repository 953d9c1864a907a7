/*
 * Runs a real-time PvP match on top of the shared in-game state. SetupPvp builds the level from
 * the match data and starts a ready handshake. Once both players are ready, or the opponent has
 * left, a countdown popup runs and then calls TryCommitMatch. The master, or a player whose
 * opponent left, sends the commit event, and every client reaches StartMatch through that send's
 * callback or the incoming commit event. At level end, unused power-ups are consumed and the
 * result is requested over HTTP, and the HttpPvpResultEvent either retries or leads to the result
 * state. The private matchState field orders these steps and blocks repeated transitions.
 */
using System.Collections.Generic;
using System.Linq;
using LorviRa;
using LorviRa.Foundation.Unity;
using LorviRa.Game.Gameplay;
using LorviRa.Game.PowerUp;
using LorviRa.Game.PvP;
using LorviRa.Presentation.PvP;
using Network;
using TelreTro;
using UnityEngine;
public class State_InGamePvp : State_InGame
{
    /// <summary>
    /// The declaration order matters: TryActivateStartCountdown treats every value from
    /// SyncedOnReady onward as past the ready phase.
    /// </summary>
    private enum MatchState
    {
        None,
        SyncingOnReady,
        SyncedOnReady,
        SyncingOnCommit,
        InProgress,
        Ended
    }

    private Popup_PvpWaiting waitingPopup;
    private Popup_MatchStartCountdown startCoundown;
    
    public PvpScorePresenter pvpScorePresenter;
    public MatchEndTimerPresentationController matchEndTimerController;
    private PvpMatchData pvpMatchData;
    private PVPMatchDurationUpdater pvpMatchDurationUpdater;
    private MatchState matchState = MatchState.None;

    [Header("PvP Kitchen Paths")]
    public string pvpKitchenIranPath = null;
    public string pvpKitchenItalyPath = null;

    /// <summary>
    /// Unpauses through base, because this class's SetGamePause override does nothing. Match data
    /// must be fetched before SetupLevel, SetupState and SetupPvpData, since all three read it.
    /// </summary>
    public State_InGamePvp SetupPvp()
    {
        base.SetGamePause(false);
        pvpMatchData = ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData();

        SetupLevel();
        SetupState();
        SetupPvpData();

        pvpScorePresenter.Setup(stateController);

        int userLeagueId = ServiceLocator.Find<PvpProfileManager>().GetPvpUserLeagueData().leagueId;
        // The kitchen platform sprite comes from the player's current league in LeagueDatabase.
        KitchenManager.kitchen.GetComponent<KitchenPresenter>().kitchenPlatform.sprite = ServiceLocator.Find<LeagueDatabase>().GetById(userLeagueId).image;
        return this;
    }

    protected override void SetupDynamicHintController()
    {
        //No hint dynamicity in pvp
    }

    private void SetupLevel()
    {
        KitchenManager.ResetLevelData();

        // Despite its name, this set collects every raw input of the match recipes and becomes the
        // visible ingredient list. The level data's premium ingredients are the player's selected
        // ones instead.
        var premiumIngredients = new HashSet<FoodConfig>();
        var visibleConvertors = new HashSet<ConvertorConfig>();
        // A HashSet, so a recipe listed twice in the match data is processed once.
        var pvpRecipes = new HashSet<RecipeConfig>(pvpMatchData.recipes);

        foreach (var recipe in pvpRecipes)
        {
            foreach (var operation in recipe.operations)
            {
                visibleConvertors.Add(operation.convertor);

                foreach (var input in operation.inputs)
                {
                    if (input.state == FoodConfig.State.Raw)
                    {
                        premiumIngredients.Add(input);
                    }
                }
            }
        }

        KitchenManager.SetPVPLevelData(new LevelData
        {
            premiumIngredients = pvpMatchData.selectedPremiumIngredients.Select(i => ServiceLocator.Find<FoodsDatabase>().GetById(i)).ToList()
        });
        KitchenManager.InitializeConvertorsMatchLists(pvpRecipes.ToList(), gameManager.serveConvertor);
        // The serve convertor is removed from the general match lists built just before, and then
        // gets its own list from the same recipes.
        KitchenManager.RemoveServeFromMatchList(gameManager.serveConvertor);
        KitchenManager.InitializeServeMatchList(gameManager.serveConvertor,pvpRecipes.ToList());
        KitchenManager.SetVisibleConvertors(visibleConvertors);
        KitchenManager.SetVisibleIngredients(premiumIngredients);
    }

    protected override void ConsumePremiumIngredients()
    {
        foreach (var ingredient in pvpMatchData.selectedPremiumIngredients)
        {
            // Takes one of each selected premium ingredient at level start. If none is in stock,
            // Consume changes nothing.
            ServiceLocator.Find<ConsumableInventory>().Consume(new ConsumablePremiumIngredient(ServiceLocator.Find<FoodsDatabase>().GetById(ingredient)), 1, "Level_Start");
        }
    }

    protected override void SetupPowerUps()
    {
        foreach (var id in pvpMatchData.selectedPowerUps)
        {
            // Each selected power-up is created from its config, initialised with 1, tracked in
            // powerUps for the end-of-match accounting, and given a UI button.
            var powerUp = ServiceLocator.Find<PowerUpsDatabase>().GetById(id).CreatePowerUp();
            powerUp.Init(this, 1);

            powerUps.Add(powerUp);

            Instantiate(powerUpPrefab, powerUpContent).Setup(powerUp, this);
        }
    }

    protected override void InternalSetupState()
    {
    }

    protected override void SetupGameplayTweaks()
    {
        // Burning is the only tweak PvP applies, through an OverCooking condition when the match
        // enables it.
        if (pvpMatchData.isBurningActive)
        {
            conditionObserver.Setup(new List<ConditionConfig>
            {
                new OverCooking()
            });
        }
    }

    protected override KitchenPresenter CreateKitchenPresenter()
    {
        // The region is compared in lower case. Any region other than iran or italy logs an error
        // and returns no presenter.
        switch (pvpMatchData.menuRegion.ToLower())
        {
            case "iran":
                return Resources.Load<KitchenPresenter>(pvpKitchenIranPath).Clone(content, false);
            case "italy":
                return Resources.Load<KitchenPresenter>(pvpKitchenItalyPath).Clone(content, false);
            default:
                Debug.LogErrorFormat("Kitchen prefab for {0} is not defined", pvpMatchData.menuRegion);
                return null;
        }
    }

    protected override LevelOrderingFlowController CreateOrderingFlowController()
    {
        return new SequenceBasedLevelOrderingFlowController(customerController);
    }

    protected override void ConfigureOrderingFlowController()
    {
        // Relies on CreateOrderingFlowController returning the sequence-based controller; another
        // type would make this cast null. Steps are added in match-data order.
        var orderingFlowController = this.orderingFlowController as SequenceBasedLevelOrderingFlowController;
        foreach (var orderingSequenceStep in pvpMatchData.sequence)
        {
            orderingFlowController.AddOrderStep(orderingSequenceStep);
        }
    }

    protected override void StopControllers()
    {
        // Expects StartMatch to have run, because the duration updater is created there.
        pvpMatchDurationUpdater.Stop();

        base.StopControllers();
    }

    /// <summary>
    /// Pause requests made through this virtual are ignored during PvP. Only explicit base calls
    /// pause or unpause here.
    /// </summary>
    public override void SetGamePause(bool isPaused, bool shoudPauseCustomer = true)
    {
    }

    protected override void OnLevelEnded(WinCondition winCondition, LevelWinningController.EndResult result)
    {
        matchState = MatchState.Ended;
        StopControllers();
        base.SetGamePause(true, true);

        // Power-ups that were set up but never used are charged here, one each, at match end.
        var unusedPowerUps = new HashSet<PowerUp>(powerUps);
        unusedPowerUps.ExceptWith(usedPowerUps);

        foreach (var powerUp in unusedPowerUps)
        {
            ServiceLocator.Find<ConsumableInventory>().Consume(new ConsumablePowerUP(powerUp.Config()), 1, "PVPMatchEnd");
        }

        var networkHttpObject = new NetworkHttpObject();

        // The result itself arrives later as an HttpPvpResultEvent handled in OnEvent. GoToMap is
        // the callback passed with the request.
        networkHttpObject.SendResultPvpRequest(GoToMap);

        KitchenManager.kitchen.GetComponent<KitchenPresenter>().StopPvpBackgroundAnimation();
    }
    private void GoToMap()
    {
        // Shows a localized message before leaving for the map.
        ServiceLocator.Find<LorviRa.Foundation.Base.Logging.InGameMessageLogger>().Log(LocalizationService.Get(112313));
        NetworkExceptionHandlingUtilities.TryGoToMap();
    }

    private void TryCommitMatch()
    {
        // Once the match is running, a late countdown or opponent-left call must not commit again.
        if (matchState == MatchState.InProgress)
        {
            Debug.LogErrorFormat("Can not commit match. Game is already in progress. Is master: {0}",
                ServiceLocator.Find<PvpProfileManager>().CurrentUserIsMaster());
            return;
        }

        matchState = MatchState.SyncingOnCommit;
        // Only the master commits, unless the opponent has left, in which case this client commits
        // on its own. A non-master otherwise waits for the commit event in OnEvent.
        if (ServiceLocator.Find<PvpProfileManager>().CurrentUserIsMaster() || pvpMatchData.isOpponentLeft)
        {
            ServiceLocator.Find<ServerManager>().SendRealTimeData(new RealTimeMatchCommitedEvent(),
                b => { StartMatch(); },
                e => { NetworkExceptionHandlingUtilities.TryGoToMap(); }, 5);
        }
    }

    private void StartMatch()
    {
        Debug.Log("Start Match");
        // StartMatch can be reached twice, from the commit send's success callback and from the
        // incoming commit event, so the second call returns here.
        if (matchState == MatchState.InProgress)
            return;
        matchState = MatchState.InProgress;

        this.TryClose(ref startCoundown);
        CloseWaitingPopup();

        // When the closing controller ends the level, for example after the match duration, the
        // winning controller evaluates the result.
        closingController.AddOnLevelClosedListener(c => { winningController.CheckLevelResult(); });
        stageBegin.gameObject.SetActive(false);
        stateController.SetTimeFreeze(true);
        pvpMatchDurationUpdater = new PVPMatchDurationUpdater(stateController);
        pvpMatchDurationUpdater.Start();
        StartControllers();
        matchEndTimerController.Setup(this);
        ServiceLocator.Find<EventManager>().Propagate(new StageStartedEvent(), this);
        SetGamePause(false);
        // Coins and energy are charged only when the match actually starts, not when it is set up.
        ApplyMatchCost();

        KitchenManager.kitchen.GetComponent<KitchenPresenter>().StartPvpBackgroundAnimation();
    }

    protected override void ConfigurCustomerController()
    {
        customerController.MaximumActiveOrder = pvpMatchData.maxActiveSlot;
    }

    protected override void ConfigureScoreController()
    {
        pvpMatchData.selectedPremiumIngredients.ForEach(x =>
        {
            scoreController.AddPremiumIngredient(ServiceLocator
                .Find<FoodsDatabase>()
                .GetById(x));
        });
    }

    protected override void ConfigureWinController()
    {
        winningController.SetWinCondition(new SatisfiedWinCondition());
    }

    protected override void ConfigureClosingController()
    {
        // The level closes purely on time, after pvpMatchData.matchDuration.
        closingController.AddConditionChecker(new TimeClosingConditionChecker(pvpMatchData.matchDuration));
    }

    protected override void PrepareLevelStart()
    {
    }

    private void SetupPvpData()
    {
        waitingPopup = gameManager.OpenPopup<Popup_PvpWaiting>()
            .Setup(LocalizationService.Get(112341), null);
        // Enters SyncingOnReady before sending, so an opponent-left event during the send still
        // leads to TryActivateStartCountdown.
        matchState = MatchState.SyncingOnReady;
        Debug.Log("SetupPvpData");
        
        if (!pvpMatchData.isOpponentLeft)
        {
            ServiceLocator.Find<ServerManager>().SendRealTimeData(new RealTimeReadyEvent(),
                SucceededSendReadyCallback, FailedSendReadyCallback, 3);
        }
        else
        {
            // With no opponent left to sync with, the send is skipped and treated as a success.
            SucceededSendReadyCallback(true);
        }
    }

    private void TryActivateStartCountdown()
    {
        Debug.Log("TryActivateStartCountdown");
        // Proceeds when both flags are set or the opponent is gone. Otherwise it waits for the
        // other side's ready to call again.
        if (pvpMatchData.IsBothReady() || pvpMatchData.isOpponentLeft)
        {
            // For example, a ready event that arrives after the countdown has opened finds
            // SyncedOnReady here and is logged and ignored.
            if (matchState >= MatchState.SyncedOnReady)
            {
                Debug.LogErrorFormat("Match is already in state {0}", matchState);
                return;
            }

            CloseWaitingPopup();

            matchState = MatchState.SyncedOnReady;
            // The countdown popup calls TryCommitMatch when it finishes.
            startCoundown = gameManager.OpenPopup<Popup_MatchStartCountdown>()
                .Setup(TryCommitMatch);

            AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpReady);
        }
    }

    private void SucceededSendReadyCallback(bool val)
    {
        // Marks this side ready and tries to start the countdown in case the opponent's ready
        // already arrived.
        pvpMatchData.isUserReady = true;
        TryActivateStartCountdown();
    }

    /// <summary>
    /// A failed ready send leaves the match and returns to the map.
    /// </summary>
    private void FailedSendReadyCallback(string errorString)
    {
        NetworkExceptionHandlingUtilities.TryGoToMap();
    }

    public override void OnEvent(GameEvent evt, object sender)
    {
        base.OnEvent(evt, sender);

        if (evt is RealTimeEvent)
        {
            if (evt is RealTimeReadyEvent)
            {
                // The opponent's ready can arrive before or after this side's send succeeds. Both
                // paths call TryActivateStartCountdown, which opens the countdown only once.
                pvpMatchData.isOpponentReady = true;
                TryActivateStartCountdown();
            }
            else if (evt is RealTimeMatchCommitedEvent)
            {
                StartMatch();
            }
        }
        else if (evt is CustomerScoreAppliedEvent)
        {
            var e = evt as CustomerScoreAppliedEvent;
            CustomerServiced(e);
        }
        else if (evt is Network.HttpPvpResultEvent)
        {
            var pvpResultEvent = evt as Network.HttpPvpResultEvent;
            // A positive retryDelay means the server wants the result request sent again after
            // that delay. A new request is scheduled instead of showing results.
            if (pvpResultEvent.retryDelay > 0)
            { 
                ServiceLocator.Find<UnityClock>().Schedule(pvpResultEvent.retryDelay, () =>
                {
                    var networkHttpObject = new NetworkHttpObject();
                    networkHttpObject.SendResultPvpRequest(GoToMap);
                }, this);
                return;
            }
            
            // Otherwise the result state opens after a fixed 5-second wait.
            ServiceLocator.Find<UnityClock>().Schedule(5f,()=>{ GoToResultState(pvpResultEvent); },this);
        }
        else if (evt is RealTimeOpponentLeftEvent)
        {
            // Before the countdown, losing the opponent counts as ready.
            if (matchState == MatchState.SyncingOnReady)
            {
                TryActivateStartCountdown();
            }
            else if (matchState == MatchState.SyncingOnCommit ||
                     matchState == MatchState.SyncedOnReady)
            {
                // After the countdown has opened, a non-master calls TryCommitMatch. It sends the
                // commit only if isOpponentLeft is already set.
                if (!ServiceLocator.Find<PvpProfileManager>().CurrentUserIsMaster())
                {
                    TryCommitMatch();
                }
            }
        }
    }

    private void GoToResultState(Network.HttpPvpResultEvent pvpResultEvent)
    {
        // The profile is updated and rewards applied before the popups close and the result state
        // opens with the same event.
        ServiceLocator.Find<PvpProfileManager>().UpdateByResultData(pvpResultEvent);
        UpdatePvpRewards(pvpResultEvent);

        gameManager.ClosePopup(true);
        gameManager.OpenState<State_PvpResult>().Setup(pvpResultEvent);
    }

    private void UpdatePvpRewards(Network.HttpPvpResultEvent pvpResultEvent)
    {
        var userProfileData = ServiceLocator.Find<PvpProfileManager>().GetUserProfileData();
        HttpPvpResultEvent.PvpResultUser userResult = null;
        // Rewards apply only if the changes map contains this user's id. Otherwise no gold or chef
        // hat is given.
        if (pvpResultEvent.changes.TryGetValue(userProfileData.UserId, out userResult))
        {
            KitchenManager.AddGold(userResult.coinReward,"Pvp_Result");
            userProfileData.ChefHat = userResult.GetChefHat();
        }
    }

    private void CustomerServiced(CustomerScoreAppliedEvent evt)
    {
        // Each served customer's base, tip and premium-ingredient scores and the recipe id are
        // sent to the opponent. The success and failure callbacks are empty, so the outcome is not
        // acted on.
        var pvpDeliverEvt = new RealTimeDeliverEvent();
        pvpDeliverEvt.scoreBase = evt.orderBaseScore;
        pvpDeliverEvt.scoreTips = evt.orderTipScore;
        pvpDeliverEvt.scorePremiumIngredient = evt.orderPremiumIngredientScore;
        pvpDeliverEvt.recipeId = evt.customer.Order().recipe.id;
        ServiceLocator.Find<ServerManager>().SendRealTimeData(pvpDeliverEvt, 
            boolVal =>
        {
            
        },
               stringVal =>
        {
            
        });
    }

    private void CloseWaitingPopup()
    {
        if (waitingPopup != null)
        {
            waitingPopup.ClosePopup();
            waitingPopup = null;
        }
    }

    /// <summary>
    /// Closes the popup if it is open and clears the caller's reference, so a second call does
    /// nothing.
    /// </summary>
    private void TryClose<T>(ref T popup)where T:GameState
    {
        if (popup != null)
        {
            popup.Close();
            popup = null;
        }
    }


    /// <summary>
    /// Back input is ignored during a PvP match.
    /// </summary>
    public override void Back()
    {
        
    }

    public void BringNextCustomer()
    {
        // Uses As to reach the sequence-based controller created for PvP, so an order can be
        // pulled forward on demand.
        orderingFlowController.As<SequenceBasedLevelOrderingFlowController>().BringNextOrder();
    }

    private void ApplyMatchCost()
    {
        // Subtracts the league coin cost, then takes 2 energy.
        KitchenManager.AddGold(-GetCurrentLeagueCoinCost(),"PVP_MatchCost");
        KitchenManager.ConsumeEnergy(2);

        AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.FirstPvpMatch);
    }

    private int GetCurrentLeagueCoinCost()
    {
        var userLeagueData = ServiceLocator.Find<PvpProfileManager>().GetPvpUserLeagueData();
        // A league id missing from leagueInfo costs 0. For example, league 3 absent from the table
        // means no coins are taken.
        if (ServiceLocator.Find<PvpBaseDataManager>().leagueInfo.ContainsKey(userLeagueData.leagueId))
            return ServiceLocator.Find<PvpBaseDataManager>().leagueInfo[userLeagueData.leagueId].matchCoinCost;
        return 0;
    }
}
