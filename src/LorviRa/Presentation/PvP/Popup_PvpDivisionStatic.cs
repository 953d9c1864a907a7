/*
 * A static league information popup that only reports a PvpLeagueInfo analytics event on Setup and
 * closes through CloseThis.
 */
using TelreTro;
using UnityEngine;

namespace LorviRa.Presentation.PvP
{
    public class Popup_PvpDivisionStatic : GameState
    {
        public Popup_PvpDivisionStatic Setup()
        {
            AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpLeagueInfo);
            return this;
        }

        public void CloseThis()
        {
            Back();
        }
    }
}
