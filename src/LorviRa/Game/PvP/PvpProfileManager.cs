/*
 * Service that owns the local user's profile, league and kitchen data, the opponent's profile and
 * the match data. The getters hand out the same instances, so callers edit them in place. Login
 * data fills the three user objects together, and match-init and result events update the match
 * and league data.
 */
using Network;
using UnityEngine;

namespace LorviRa.Game.PvP
{
  public class PvpProfileManager : Service
  {
    private PvpBaseProfileData userProfileData = new PvpBaseProfileData();
    private PvpBaseProfileData opponentProfileData = new PvpBaseProfileData();
    private PvpUserLeagueData pvpUserLeagueData = new PvpUserLeagueData();
    private PvpUserKitchenData pvpUserKitchenData = new PvpUserKitchenData();
    private PvpMatchData pvpMatchData = new PvpMatchData();

    public void Init(HttpLoginEvent data)
    {
      userProfileData.Init(data);
      pvpUserLeagueData.Init(data);
      pvpUserKitchenData.Init(data);
    }

    public void Init(HttpInitMatchEvent data)
    {
      pvpMatchData.Init(data);
    }

    public void UpdateByResultData(HttpPvpResultEvent data)
    {
      HttpPvpResultEvent.PvpResultUser matchData = null;
      // Results are keyed by user id; if the local id is missing, league data is left unchanged.
      if (data.changes.TryGetValue(userProfileData.UserId, out matchData))
      {
        pvpUserLeagueData.UpdateByResultData(matchData);
      }
    }

    public PvpBaseProfileData GetUserProfileData()
    {
      return userProfileData;
    }

    public PvpBaseProfileData GetOpponentProfileData()
    {
      return opponentProfileData;
    }

    public PvpUserLeagueData GetPvpUserLeagueData()
    {
      return pvpUserLeagueData;
    }

    public PvpUserKitchenData GetPvpUserKitchenData()
    {
      return pvpUserKitchenData;
    }

    public PvpMatchData GetPvpMatchData()
    {
      return pvpMatchData;
    }

    /// <summary>
    /// Picks one of the two peers as master by ordinal comparison of ids: with ids "b" and "a", the
    /// user holding "b" is master. After the opponent has left, the remaining user is master. Equal
    /// ids give false.
    /// </summary>
    public bool CurrentUserIsMaster()
    {
      if (pvpMatchData.isOpponentLeft)
      {
        return true;
      }

      return string.Compare(userProfileData.UserId, opponentProfileData.UserId, System.StringComparison.Ordinal) > 0;
    }
  }
}
