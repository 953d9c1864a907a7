/*
 * Entry point to PvP from the map. A tap checks the unlock level, opens a waiting popup and sends
 * a login request. The login event fills the profile manager and sends a base data request; that
 * event initializes base data and connects to the real-time server, and then the first PvP state
 * opens. The waiting popup is closed by whichever step finishes or fails.
 */
using LorviRa.Foundation.Base.Logging;
using LorviRa.Game.PvP;
using Network;
using TelreTro;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
  public class PvpMapScript : UnityEngine.MonoBehaviour, EventListener
  {
    public Button pvpButton;

    Popup_PvpWaiting waitingPopup;

    void Start()
    {
      ServiceLocator.Find<EventManager>().Register(this);
      // Resets any earlier real-time server connection each time the map starts.
      DisconnectRealTimeServer();
    }

    void OnDestroy()
    {
      ServiceLocator.Find<EventManager>().UnRegister(this);
    }

    public void OnClickPvp()
    {
      // PvP needs an unlocked level index of at least 8; below that, only a message is logged.
      if (KitchenManagerUtility.GetMaxUnlockedLevelIndex() < 8)
      {
        ServiceLocator.Find<InGameMessageLogger>().Log(LocalizationService.Get(112462));
      }
      else
      {
        waitingPopup = Base.gameManager.OpenPopup<Popup_PvpWaiting>().Setup(
          LocalizationService.Get(112461));
        var networkObj = new NetworkHttpObject();
        networkObj.SendLoginRequest(CloseWaitingPopup);

        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, pvpButton.tag, Base.gameManager.TutorialSequenceNumber);
      }

      // The Tap tutorial check runs in both branches, while the ButtonPressed check runs only when
      // PvP opens.
      Tutorial.Check(Tutorial.ConditionType.Tap, pvpButton.tag, Base.gameManager.TutorialSequenceNumber);
    }

    public void OnEvent(GameEvent evt, object sender)
    {
      if (evt is HttpBaseDataEvent)
      {
        ServiceLocator.Find<PvpBaseDataManager>().Init(evt as HttpBaseDataEvent);
        ServiceLocator.Find<ServerManager>().RealTimeServerLoginAndConnect(OpenPvpFirstState, RealTimeServerConnectionFailed);
      }
      else if (evt is HttpLoginEvent)
      {
        var parsedEvt = evt as HttpLoginEvent;

        ServiceLocator.Find<PvpProfileManager>().Init(parsedEvt);
        var networkObj = new NetworkHttpObject();
        // CloseWaitingPopup is handed to each request, so the wait ends if that step does not go
        // on.
        networkObj.SendBaseDataRequest(CloseWaitingPopup);
      }
    }

    private void OpenPvpFirstState()
    {
      AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpEnter);
      CloseWaitingPopup();
      var profileData = ServiceLocator.Find<PvpProfileManager>().GetUserProfileData();
      // An empty user name sends the player to avatar selection first; otherwise the division hub
      // opens directly.
      if (MonoEx.IsNullOrEmpty(profileData.UserName))
      {
        Base.gameManager.OpenState<State_AvatarSelection>();
      }
      else
      {
        Base.gameManager.OpenState<State_HubDivision>();
      }
    }

    private void RealTimeServerConnectionFailed()
    {
      // On connection failure a fixed message is logged and the first PvP state still opens.
      ServiceLocator.Find<InGameMessageLogger>().Log("لطفا VPN دستگاه را قطع کنید");
      CloseWaitingPopup();
      OpenPvpFirstState();
    }

    private void DisconnectRealTimeServer()
    {
      ServiceLocator.Find<ServerManager>().ResetRealTimeServer();
    }

    private void CloseWaitingPopup()
    {
      // Setting the field to null makes repeated calls harmless, and several paths call this
      // method.
      if (waitingPopup != null)
      {
        waitingPopup.ClosePopup();
        waitingPopup = null;
      }
    }
  }
}
