using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Base.MarketFunctionality;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Game.PvP;
using LorviRa.Presentation;
using Network;

/// <summary>
/// Shortcuts to registered services. Each one is looked up in the ServiceLocator on every read, so
/// it always gives the instance registered now (and throws, like Find, when there is none).
/// </summary>
public static class SceneServices
{
    public static EventManager eventManager => ServiceLocator.Find<EventManager>();
    public static TimeManager timeManager => ServiceLocator.Find<TimeManager>();
    public static InGameMessageLogger inGameMessageLogger => ServiceLocator.Find<InGameMessageLogger>();
    public static GameStateTransitionManager gameStateTransitionManager => ServiceLocator.Find<GameStateTransitionManager>();
    public static PvpBaseDataManager pvpBaseDataManager => ServiceLocator.Find<PvpBaseDataManager>();
    public static ConsumableInventory consumableInventory => ServiceLocator.Find<ConsumableInventory>();
    public static LeagueDatabase leagueDatabase => ServiceLocator.Find<LeagueDatabase>();
    public static MarketFunctionalityManager marketFunctionalityManager => ServiceLocator.Find<MarketFunctionalityManager>();
    public static PvpProfileManager pvpProfileManager => ServiceLocator.Find<PvpProfileManager>();
    public static ServerManager serverManager => ServiceLocator.Find<ServerManager>();
}
