/*
 * Holds the user's league id, league match number, matches played and matches won, refreshed from
 * login, from match results or from a league claim.
 */
using LorviRa.Game.PvP;
using Network;
using UnityEngine;

namespace LorviRa.Game.PvP
{
  public class PvpUserLeagueData
  {
    public int leagueId;
    public int leagueMatchNumber;
    public int userMatchDone;
    public int userMatchWon;

    /// <summary>
    /// Login and result payloads both pack the four values into one array in this order, so the
    /// array needs at least four elements.
    /// </summary>
    public void Init(HttpLoginEvent data)
    {
      leagueId = data.league[0];
      leagueMatchNumber = data.league[1];
      userMatchDone = data.league[2];
      userMatchWon = data.league[3];
    }

    internal void UpdateByResultData(HttpPvpResultEvent.PvpResultUser data)
    {
      leagueId = data.league[0];
      leagueMatchNumber = data.league[1];
      userMatchDone = data.league[2];
      userMatchWon = data.league[3];
    }

    public void InitByLeagueClaim(HttpLeagueClaimEvent data)
    {
      leagueId = data.leagueId;
      leagueMatchNumber = data.matchCount;
      userMatchDone = data.matchDone;
      userMatchWon = data.matchWin;
    }
  }
}
