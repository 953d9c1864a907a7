/*
 * Popup shown when a league division ends: it shows the league platform image, an up or down arrow
 * and a message chosen by status, plus a gem reward. Claiming sends a league claim request. On
 * HttpLeagueClaimEvent it adds the gems, updates league data from the response and closes;
 * failures retry the request. Setup must run before the popup closes, because closing calls the
 * stored callback.
 */
using System;
using LorviRa.Data.Configuration;
using LorviRa.Game.PvP;
using Network;
using TelreTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
  public class Popup_PvpDivisionFinish : GameState, EventListener
  {
    public Image arrowImage;
    public Sprite promotionArrow;
    public Sprite downgradeArrow;
    public Image platformImage;
    public Text messageText;

    [Space(20)] public GameObject rewardObject;
    [Space(6)] public Text rewardGemText;
    [Space(6)] public GameObject buttonObject;

    /// <summary>
    /// Number of claim retries made after failures.
    /// </summary>
    private int requestCounter = 0;

    public UnityEvent httpRequestStartEvent;
    public UnityEvent httpRequestEndedEvent;

    private Action callback;
    private int gemReward;

    public Popup_PvpDivisionFinish Setup(int leagueId, string popupStatus, int gemReward, Action callback)
    {
      this.callback = callback;

      InitData(leagueId, popupStatus, gemReward);
      return this;
    }

    void Start()
    {
      ServiceLocator.Find<EventManager>().Register(this);
    }


    void OnDestroy()
    {
      ServiceLocator.Find<EventManager>().UnRegister(this);
    }

    /// <summary>
    /// Fires the request-ended event, runs the caller's callback, then the base Back. The override
    /// below is empty, so this method is how the popup closes.
    /// </summary>
    public void CloseThis()
    {
      if (httpRequestEndedEvent != null)
      {
        httpRequestEndedEvent.Invoke();
      }
      
      callback();
      base.Back();
    }

    /// <summary>
    /// Left empty so the generic back action cannot close the popup.
    /// </summary>
    public override void Back()
    {
    }

    internal void InitData(int leagueId, string popupStatus, int gemReward)
    {
      this.gemReward = gemReward;
      var leagueInfo = ServiceLocator.Find<LeagueDatabase>().GetById(leagueId);
      if (leagueInfo != null)
      {
        platformImage.sprite = leagueInfo.image;
      }

      rewardGemText.SetText(gemReward.ToString());
      // The reward block is shown only for a positive gem reward.
      rewardObject.SetActive(gemReward > 0);

      // Only "promoted" and "downgrade" choose an arrow; any other status hides the arrow and
      // shows the third message.
      if (popupStatus == "promoted")
      {
        arrowImage.sprite = promotionArrow;
        messageText.SetText(LocalizationService.Get(112402));
      }
      else if (popupStatus == "downgrade")
      {
        arrowImage.sprite = downgradeArrow;
        messageText.SetText(LocalizationService.Get(112404));
      }
      else
      {
        arrowImage.gameObject.SetActive(false);
        messageText.SetText(LocalizationService.Get(112403));
      }
    }

    public void OnClickClaim()
    {
      var networkObj = new NetworkHttpObject();
      networkObj.SendLeagueClaimRequest(OnLeagueClaimFailed);

      httpRequestStartEvent.Invoke();
    }

    /// <summary>
    /// Retries through OnClickClaim until requestCounter reaches 3, which allows at most three
    /// retries, then closes the popup without granting a reward.
    /// </summary>
    private void OnLeagueClaimFailed()
    {
      if (requestCounter < 3)
      {
        OnClickClaim();
        requestCounter += 1;
      }
      else
      {
        CloseThis();
      }
    }

    public void OnEvent(GameEvent evt, object sender)
    {
      if (evt is HttpLeagueClaimEvent)
      {
        var profileData = ServiceLocator.Find<PvpProfileManager>().GetPvpUserLeagueData();
        // Gems are added only if the current league id, read before the claim response is applied,
        // exists in the base data's league table.
        if (ServiceLocator.Find<PvpBaseDataManager>().leagueInfo.ContainsKey(profileData.leagueId))
        {
          var leagueInfo = ServiceLocator.Find<PvpBaseDataManager>().leagueInfo[profileData.leagueId];
          KitchenManager.AddGem(gemReward, "pvp_league_claim");
        }
        // League data is replaced from the claim response after the reward check.
        profileData.InitByLeagueClaim(evt as HttpLeagueClaimEvent);
        CloseThis();
      }
    }
  }
}
