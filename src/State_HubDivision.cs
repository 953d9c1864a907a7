/*
 * Runs the PvP division hub screen. It fills the profile, durability and league panels from the
 * PvP profile manager, shows the per-match coin cost, and offers fight, leaderboard and info
 * actions. Server work happens in two steps. Requests are sent with a callback that only ends the
 * connection UI, and the results arrive later as HTTP events in OnEvent, which opens the pre-fight
 * state or the leaderboard popup.
 */
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using Network;
using LorviRa;
using LorviRa.Game.PvP;
using UnityEngine.Events;
using LorviRa.Data.Configuration;
using LorviRa.Presentation.PvP;
using LorviRa.Presentation.Shop.Resource;

public class State_HubDivision : GameState, EventListener
{
    public PvpUserProfileIcon userProfile;
    public HubDivisionDurabilityPresenter durabilityPresenter;
    public HubDivisionLeaguePresenter leaguePresenter;
    public LocalText coinCost;
    PvpProfileManager pvpProfileManager;

    public UnityEvent connectionStartEvent;
    public UnityEvent connectionEndedEvent;

    void Start()
    {
        // Registration comes first so that HTTP events raised while the hub is open, including a
        // repair response, reach OnEvent.
        SceneServices.eventManager.Register(this);
        pvpProfileManager = SceneServices.pvpProfileManager;

        userProfile.Setup(pvpProfileManager.GetUserProfileData());
        durabilityPresenter.Setup(pvpProfileManager.GetPvpUserLeagueData());
        leaguePresenter.Setup(pvpProfileManager.GetPvpUserLeagueData());
        int coinCost = GetCurrentLeagueCoinCost();
        // A cost of 0, which is also returned for a league missing from the league info table,
        // hides the cost label.
        if (coinCost > 0)
        {
            this.coinCost.SetFormatetText(new object[] { coinCost.ToString() });
        }
        else
        {
            this.coinCost.gameObject.SetActive(false);
        }

        // If all of the league's matches are played, a finish popup opens whose callback refreshes
        // the panels.
        CheckForLeagueFinishd();

        AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpLeagueLoad, null);
    }

    void OnDestroy()
    {
        SceneServices.eventManager.UnRegister(this);
    }

    public void OnPvpFightButtonClick()
    {
        if (IsValidToMatch())
        {
            // connectionStartEvent and connectionEndedEvent pair up around each wait on the
            // server.
            connectionStartEvent.Invoke();
            SceneServices.serverManager.TryRealTimeServerLoginAndConnect(() => { RealtimeConnectionSucceeded(); }, () => { RealtimeConnectionFailed(); });
        }
    }

    void RealtimeConnectionSucceeded()
    {
        NetworkHttpObject httpObj = new NetworkHttpObject();
        // The callback only ends the connection UI; the match data itself arrives through OnEvent
        // as an HttpInitMatchEvent.
        httpObj.SendInitMatchRequest(()=>{
            connectionEndedEvent.Invoke();

        });
    }

    void RealtimeConnectionFailed()
    {
        connectionEndedEvent.Invoke();
        SceneServices.inGameMessageLogger.Log("خطا در برقراری ارتباط با سرور");
        SceneServices.inGameMessageLogger.Log("لطفا VPN دستگاه را قطع کنید");
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        
        if (evt is HttpResponseEvent)
        {
            if(evt is HttpInitMatchEvent)
            {
                HttpInitMatchEvent initMatchEvent = evt as HttpInitMatchEvent;
                // The profile manager is initialized from the match response before State_PreFight
                // opens.
                SceneServices.pvpProfileManager.Init(initMatchEvent);
                connectionEndedEvent.Invoke();
                Base.gameManager.OpenState<State_PreFight>();
            }else if (evt is HttpRepairKitchenEvent)
            {
                HttpRepairKitchenEvent repairKitchenEvent = evt as HttpRepairKitchenEvent;
                // Confirms a repair sent from the durability presenter's maintenance button; the
                // event's data is not used.
                SceneServices.inGameMessageLogger.Log("تعمیر با موفقیت انجام شد");

            }else if(evt is HttpLeaderboardDataEvent)
            {
                connectionEndedEvent.Invoke();
                HttpLeaderboardDataEvent leaderboardEvent = evt as HttpLeaderboardDataEvent;
                Base.gameManager.OpenPopup<Popup_PvpLeaderboard>().Setup(leaderboardEvent);
            }
        }
    }

    public void OnClickDivisionStaticInfo()
    {
        Base.gameManager.OpenPopup<Popup_PvpDivisionStatic>().Setup();
    }

    public void OnClickDivisionGuide()
    {
        Base.gameManager.OpenPopup<Popup_PvpDivisionGuide>().Setup();
    }

    public void OnClickLeaderboard()
    {
        connectionStartEvent.Invoke();
        var httpObj = new NetworkHttpObject();
        httpObj.SendLeaderboardRequest(()=>{
            connectionEndedEvent.Invoke();
        });
    }

    bool IsValidToMatch()
    {
        int energy = KitchenManager.player.energy;

        // A match needs at least 2 energy. With 1 energy, the warning popup opens and the coin
        // check is skipped.
        if (energy < 2)
        {
            SceneServices.inGameMessageLogger.Log(LocalizationService.Get(111016));
            Base.gameManager.OpenPopup<Popup_Warning>().Setup();
            return false;
        }

        int coins = KitchenManager.player.totalCoins;
        int requiredCoins = GetCurrentLeagueCoinCost();

        // With a cost of 0, any coin total passes. Otherwise, with 40 coins against a cost of 50,
        // for example, the resources popup opens at the gold tab.
        if (coins < requiredCoins)
        {
            SceneServices.inGameMessageLogger.Log(LocalizationService.Get(112431));
            Base.gameManager.OpenPopup<Popup_Resources>()
                    .Setup(r => { }, "HubDivision")
                    .GoToResource(Shop.ResourceType.Gold);
            return false;
        }
        
        return true;

    }

    int GetCurrentLeagueCoinCost()
    {
        PvpUserLeagueData data = SceneServices.pvpProfileManager.GetPvpUserLeagueData();

        // A league missing from the table costs nothing here rather than throwing.
        if (SceneServices.pvpBaseDataManager.leagueInfo.ContainsKey(data.leagueId))
        {
            return SceneServices.pvpBaseDataManager.leagueInfo[data.leagueId].matchCoinCost;
        }

        return 0;
    }

    public override void Back()
    {
        // Back sends the player to the map through the transition manager.
        SceneServices.gameStateTransitionManager.GoToMap(true);
    }

    void CheckForLeagueFinishd()
    {
        PvpUserLeagueData data = SceneServices.pvpProfileManager.GetPvpUserLeagueData();
        // Nothing happens until played matches reach the league's match count.
        if(data.userMatchDone >= data.leagueMatchNumber)
        {
            string state = string.Empty;
            // No popup opens if the league is missing from the league info table.
            if (SceneServices.pvpBaseDataManager.leagueInfo.ContainsKey(data.leagueId))
            {
                LeagueInfo leagueInfo = SceneServices.pvpBaseDataManager.leagueInfo[data.leagueId];
                // Staying is the default: its reward is used and state stays empty unless wins
                // reach promotionPoint or fall below relegationPoint. With relegation 4 and
                // promotion 8, 6 wins gives an empty state and the staying reward.
                int gemReward = leagueInfo.stayingGemReward;
                if (data.userMatchWon >= leagueInfo.promotionPoint)
                {
                    state = "promoted";
                    gemReward = leagueInfo.promotionGemReward;
                }else if (data.userMatchWon < leagueInfo.relegationPoint)
                {
                    state = "downgrade";
                    gemReward = leagueInfo.demotionGemReward;
                }

                Base.gameManager.OpenPopup<Popup_PvpDivisionFinish>().Setup(data.leagueId, state, gemReward, () => { UpdateHubDivisionAfterLeagueFinish(); });
            }

        }
    }

    void UpdateHubDivisionAfterLeagueFinish()
    {
        
        // Repeats Start's panel and cost setup for the updated league data, but not the profile
        // icon. A cost label hidden earlier for a zero cost is not shown again here.
        durabilityPresenter.Setup(pvpProfileManager.GetPvpUserLeagueData());
        leaguePresenter.Setup(pvpProfileManager.GetPvpUserLeagueData());
        int coinCost = GetCurrentLeagueCoinCost();
        if (coinCost > 0)
        {
            this.coinCost.SetFormatetText(new object[] { coinCost.ToString() });
        }
        else
        {
            this.coinCost.gameObject.SetActive(false);
        }
    }
}
