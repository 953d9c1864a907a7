/*
 * Runs the pre-fight screen: the player fills item slots from the power-ups and premium
 * ingredients listed in the match data, then starts real-time matchmaking behind a waiting popup
 * with a timeout. Once a match id arrives, the player's profile and selected item ids are sent
 * over the real-time channel, with retries on failure, and the opponent's RealTimeMatchMadeEvent
 * fills the opponent panel. Only after the send succeeds and the opponent data arrives is the HTTP
 * match sequence requested. The resulting HttpMatchSequenceEvent leads to the PvP kitchen after a
 * delay, and UnScheduleFunctions cancels all the delayed UnityClock steps together.
 */
using LorviRa;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Unity;
using LorviRa.Game.PvP;
using LorviRa.Presentation;
using LorviRa.Presentation.PvP;
using Network;
using TelreTro;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class State_PreFight : GameState, EventListener
{
    public PvpUserProfileIcon userProfileIcon;
    public PvpUserProfileIcon opponentProfileIcon;

    [Space(10)]
    public PvpSpecialItemIcon pvpItemsPrefab;
    public Transform userItemsContainer;
    public Transform opponentPowerUpsContainer;
    public Transform opponentPremiumIngredientsContainer;
    public Image opponentItemPrefab;

    /// <summary>
    /// Delay before the waiting popup times out, leaves the match pool and closes. It is passed
    /// straight to UnityClock.Schedule.
    /// </summary>
    public int MatchMakingTime = 30;
    /// <summary>
    /// Filled once in Start from the match data's ids; these are the choices offered by the
    /// selector popup.
    /// </summary>
    private HashSet<PowerUpConfig> availablePowerUps = new HashSet<PowerUpConfig>();
    private HashSet<FoodConfig> availablePremiumIngredients = new HashSet<FoodConfig>();

    /// <summary>
    /// What the slots currently hold. Being sets, they store a config picked in two slots only
    /// once, so its id reaches the match data once.
    /// </summary>
    private HashSet<PowerUpConfig> selectedPowerUps = new HashSet<PowerUpConfig>();
    private HashSet<FoodConfig> selectedPremiumIngredients = new HashSet<FoodConfig>();

    private PvpProfileManager pvpProfileManager;
    private Popup_PvpWaiting waitingPopup;

    /// <summary>
    /// Match id from matchmaking, reset on each start.
    /// </summary>
    private string matchId = string.Empty;
    private int sendMatchDataRetryCount = 0;

    /// <summary>
    /// The two conditions SendMatchSequenceRequest waits for: the player's profile was sent, and
    /// the opponent's profile was received. OpenWaitingPopup clears both for each attempt.
    /// </summary>
    private bool sendMatchDataSucceeded = false;
    private bool getMatchDataSucceeded = false;

    /// <summary>
    /// Calls LeaveMatchAndPool before any new matchmaking starts and registers with EventManager
    /// for OnEvent; OnDestroy undoes the registration.
    /// </summary>
    private void Start()
    {
        pvpProfileManager = ServiceLocator.Find<PvpProfileManager>();
        userProfileIcon.Setup(pvpProfileManager.GetUserProfileData());
        foreach (var i in pvpProfileManager.GetPvpMatchData().availablePowerUps)
        {
            availablePowerUps.Add(ServiceLocator.Find<PowerUpsDatabase>().GetById(i));
        }
        foreach (var i in pvpProfileManager.GetPvpMatchData().availablePremiumIngredients)
        {
            availablePremiumIngredients.Add(ServiceLocator.Find<FoodsDatabase>().GetById(i));
        }
        SetupUserPvpItems();
        ServerManager serverManager = ServiceLocator.Find<ServerManager>();
        serverManager.LeaveMatchAndPool();
        ServiceLocator.Find<EventManager>().Register(this);
        AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpPrematchEnter);
    }

    private void SetupUserPvpItems()
    {
        // Three power-up slots and then three ingredient slots share one container. i >= 1 locks
        // all but the first of each group, leaving two usable slots.
        for (int i = 0; i < 3; i++)
        {
            Instantiate(pvpItemsPrefab, userItemsContainer, false).SetCallback(SelectPowerUP).SetLocked(i >= 1);
        }
        for (int i = 0; i < 3; i++)
        {
            Instantiate(pvpItemsPrefab, userItemsContainer, false).SetCallback(SelectPremiumIngredient).SetLocked(i >= 1);
        }
    }

    /// <summary>
    /// Opens the selector with this slot's current item pre-selected. A null result empties the
    /// slot and drops its old item from the set, while a non-null result swaps the old item for the
    /// new one.
    /// </summary>
    private void SelectPowerUP(PvpSpecialItemIcon item)
    {
        gameManager.OpenPopup<Popup_PvpItemSelector>().SetupPowerUp(availablePowerUps, item.GetSelectedItem() as PowerUpConfig).SetCallback(res =>
        {
            if (res == null)
            {
                item.SetDefaultImage();
                selectedPowerUps.Remove(item.GetSelectedItem() as PowerUpConfig);
                item.SetSelectedItem(res);
            }
            else
            {
                var selected = res as PowerUpConfig;
                item.SetImage(selected.image);
                // The slot's old item leaves the set only on submit, so closing the popup keeps it.
                selectedPowerUps.Remove(item.GetSelectedItem() as PowerUpConfig);
                item.SetSelectedItem(res);
                selectedPowerUps.Add(selected);
                AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpPrematchAddPowerup, selected.displayName_en);
            }
        });
    }

    /// <summary>
    /// Same flow as SelectPowerUP for premium ingredients, reported with the same analytics event
    /// type.
    /// </summary>
    private void SelectPremiumIngredient(PvpSpecialItemIcon item)
    {
        gameManager.OpenPopup<Popup_PvpItemSelector>().SetupPremiumIngredient(availablePremiumIngredients, item.GetSelectedItem() as FoodConfig).SetCallback(res =>
        {
            if (res == null)
            {
                item.SetDefaultImage();
                selectedPremiumIngredients.Remove(item.GetSelectedItem() as FoodConfig);
                item.SetSelectedItem(res);
            }
            else
            {
                var selected = res as FoodConfig;
                item.SetImage(selected.image);
                selectedPremiumIngredients.Remove(item.GetSelectedItem() as FoodConfig);
                item.SetSelectedItem(res);
                selectedPremiumIngredients.Add(selected);
                AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpPrematchAddPowerup, selected.displayName_en);
            }
        });
    }

    /// <summary>
    /// Cancels the pending clock callbacks so none of them runs after the state is gone.
    /// </summary>
    private void OnDestroy()
    {
        ServiceLocator.Find<EventManager>().UnRegister(this);
        UnScheduleFunctions();
    }

    /// <summary>
    /// Copies the selected sets into id lists on the match data, which both the matchmaking request
    /// and the later profile send read. The waiting popup opens before matchmaking starts, so the
    /// timeout is already scheduled when the request goes out.
    /// </summary>
    public void OnClickStartFight()
    {
        matchId = string.Empty;
        sendMatchDataRetryCount = 0;
        pvpProfileManager.GetPvpMatchData().selectedPowerUps = selectedPowerUps.Select(p => p.id).ToList();
        pvpProfileManager.GetPvpMatchData().selectedPremiumIngredients = selectedPremiumIngredients.Select(p => p.id).ToList();
        ServerManager serverManager = ServiceLocator.Find<ServerManager>();
        OpenWaitingPopup();
        serverManager.StartRealTimeMatchMaking(
            pvpProfileManager.GetPvpMatchData().selectedPremiumIngredients.ToArray(),
            pvpProfileManager.GetPvpMatchData().selectedPowerUps.ToArray(),
            MatchMakingSucceeded,
            MatchMakingFailed);
    }

    /// <summary>
    /// Also the retry path of SendMatchDataFailed. Each call reports the success event again and
    /// schedules SendMatchStartEvent with a delay of 2.
    /// </summary>
    private void MatchMakingSucceeded(string matchId)
    {
        AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpMatchmakingSuccess);
        this.matchId = matchId;
        ServiceLocator.Find<UnityClock>().Schedule(2, SendMatchStartEvent, this);
    }

    private void SendMatchStartEvent()
    {
        ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData().PvpMatchId = matchId;
        PvpBaseProfileData profileData = ServiceLocator.Find<PvpProfileManager>().GetUserProfileData();
        PvpMatchData pvpMatchData = ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData();
        RealTimeMatchMadeEvent realTimeMatchMadeEvent = new RealTimeMatchMadeEvent();
        realTimeMatchMadeEvent.userId = profileData.UserId;
        realTimeMatchMadeEvent.userName = profileData.UserName;
        realTimeMatchMadeEvent.avatarId = profileData.AvatarId;
        realTimeMatchMadeEvent.chefHat = profileData.ChefHat;
        realTimeMatchMadeEvent.powerUps = pvpMatchData.selectedPowerUps;
        realTimeMatchMadeEvent.premiumIngredients = pvpMatchData.selectedPremiumIngredients;
        ServerManager serverManager = ServiceLocator.Find<ServerManager>();
        serverManager.SendRealTimeData(realTimeMatchMadeEvent, SendMatchDataSucceeded, SendMatchDataFailed);
    }

    /// <summary>
    /// Only reports analytics; the waiting popup stays until the MatchMakingTime timeout closes it.
    /// </summary>
    private void MatchMakingFailed()
    {
        AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpMatchmakingFailed);
    }

    private void SendMatchDataSucceeded(bool val)
    {
        sendMatchDataSucceeded = true;
        SendMatchSequenceRequest();
    }

    private void SendMatchDataFailed(string val)
    {
        // Failures with counts 0 to 4 each trigger one more send. That allows at most six sends,
        // and the sixth failure gives up and closes the popup as the timeout would.
        if (sendMatchDataRetryCount < 5)
        {
            MatchMakingSucceeded(ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData().PvpMatchId);
            sendMatchDataRetryCount++;
        }
        else
        {
            CloseScheduledWaitingPopup();
        }
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        if (evt is HttpMatchSequenceEvent)
        {
            HttpMatchSequenceEvent httpMatchSequenceEvent = evt as HttpMatchSequenceEvent;
            PvpMatchData pvpMatchData = ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData();
            pvpMatchData.InitMatchSequence(httpMatchSequenceEvent);
            // Cancels the timeout and any pending send before scheduling the kitchen transition.
            // Because GoToKitchenPvp is also unscheduled, a repeated sequence event restarts the
            // delay of 5.
            UnScheduleFunctions();
            ServiceLocator.Find<UnityClock>().Schedule(5, GoToKitchenPvp, this);
        }
        else if (evt is RealTimeMatchMadeEvent)
        {
            // The opponent data and the send result can arrive in either order. The HTTP request
            // goes out from whichever of this handler or SendMatchDataSucceeded sets the second
            // flag.
            getMatchDataSucceeded = true;
            RealTimeMatchMadeEvent realTimeMatchMadeEvent = evt as RealTimeMatchMadeEvent;
            SendOpponentData(realTimeMatchMadeEvent);
            SendMatchSequenceRequest();
        }
    }

    /// <summary>
    /// Clears both progress flags, replaces any popup still open, and schedules the timeout for
    /// this attempt.
    /// </summary>
    private void OpenWaitingPopup()
    {
        sendMatchDataSucceeded = false;
        getMatchDataSucceeded = false;
        if (waitingPopup != null)
        {
            waitingPopup.ClosePopup();
            waitingPopup = null;
        }
        waitingPopup = gameManager.OpenPopup<Popup_PvpWaiting>().Setup(LocalizationService.Get(112342));
        ServiceLocator.Find<UnityClock>().Schedule(MatchMakingTime, CloseScheduledWaitingPopup, this);
    }

    private void CloseWaitingPopup()
    {
        if (waitingPopup != null)
        {
            waitingPopup.ClosePopup();
            waitingPopup = null;
        }
        UnScheduleFunctions();
    }

    /// <summary>
    /// Timeout and give-up path: leaves the match and pool, closes the popup, cancels pending steps
    /// and logs a fixed in-game message.
    /// </summary>
    private void CloseScheduledWaitingPopup()
    {
        ServerManager serverManager = ServiceLocator.Find<ServerManager>();
        serverManager.LeaveMatchAndPool();
        CloseWaitingPopup();
        ServiceLocator.Find<InGameMessageLogger>().Log("حریف یافت نشد");
    }

    private void UnScheduleFunctions()
    {
        ServiceLocator.Find<UnityClock>().UnSchedule(CloseScheduledWaitingPopup);
        ServiceLocator.Find<UnityClock>().UnSchedule(SendMatchStartEvent);
        ServiceLocator.Find<UnityClock>().UnSchedule(GoToKitchenPvp);
    }

    /// <summary>
    /// Acts only once both flags are set. After that, progress depends on an HttpMatchSequenceEvent
    /// reaching OnEvent.
    /// </summary>
    private void SendMatchSequenceRequest()
    {
        if (sendMatchDataSucceeded && getMatchDataSucceeded)
        {
            NetworkHttpObject objSendHttpData = new NetworkHttpObject();
            objSendHttpData.SendMatchSequenceRequest(ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData().PvpMatchId, GeneralOnFailure);
        }
    }

    private void GeneralOnFailure()
    {
        ServiceLocator.Find<InGameMessageLogger>().Log(LocalizationService.Get(112313));
    }

    /// <summary>
    /// Stores the opponent's profile and selected item ids in PvpProfileManager, then rebuilds the
    /// opponent panel from them.
    /// </summary>
    private void SendOpponentData(RealTimeMatchMadeEvent opponentData)
    {
        ServiceLocator.Find<PvpProfileManager>().GetOpponentProfileData().Init(opponentData);
        ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData().InitOpponentSelectedItems(opponentData);
        opponentProfileIcon.Setup(pvpProfileManager.GetOpponentProfileData());
        OpponentItemsSetup();
    }

    private void OpponentItemsSetup()
    {
        PvpMatchData data = ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData();
        // Existing icons are removed first, so each RealTimeMatchMadeEvent rebuilds the panel
        // rather than adding to it.
        opponentPowerUpsContainer.RemoveChildren();
        foreach (var p in data.opponentSelectedPowerUps)
        {
            var powerUp = ServiceLocator.Find<PowerUpsDatabase>().GetById(p);
            Instantiate(opponentItemPrefab, opponentPowerUpsContainer, false).sprite = powerUp.image;
        }
        opponentPremiumIngredientsContainer.RemoveChildren();
        foreach (var p in data.opponentSelectedPremiumIngredients)
        {
            var item = ServiceLocator.Find<FoodsDatabase>().GetById(p);
            Instantiate(opponentItemPrefab, opponentPremiumIngredientsContainer, false).sprite = item.image;
        }
        opponentItemPrefab.gameObject.SetActive(false);
    }

    private void GoToKitchenPvp()
    {
        CloseWaitingPopup();
        ServiceLocator.Find<GameStateTransitionManager>().GoToKitchenPvp();
    }

    /// <summary>
    /// Cancels only while the server reports matchmaking as cancelable; otherwise it logs a fixed
    /// message and leaves matchmaking running.
    /// </summary>
    private void OnCancelMatchMaking()
    {
        ServerManager serverManager = ServiceLocator.Find<ServerManager>();
        if (serverManager.IsMatchMakingCancelable())
        {
            serverManager.CancelMatchMaking();
            CloseWaitingPopup();
        }
        else
        {
            ServiceLocator.Find<InGameMessageLogger>().Log("حریف یافت شد!");
        }
    }
}
