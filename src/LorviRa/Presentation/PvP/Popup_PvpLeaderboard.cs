/*
 * Builds the leaderboard popup from an HTTP leaderboard event. Records are sorted by rank and
 * cloned from a template row, and rows belonging to the local player are highlighted. A separate
 * myItem row always shows the player's own record, highlighted.
 */
using LorviRa.Game.PvP;
using TelreTro;
using System.Collections.Generic;
using UnityEngine;

namespace LorviRa.Presentation.PvP
{
    public class Popup_PvpLeaderboard : GameState
    {
        public PvpLeaderboardItem item;
        public PvpLeaderboardItem myItem;

        public Popup_PvpLeaderboard Setup(Network.HttpLeaderboardDataEvent data)
        {
            InitItems(data.records, data.player);
            item.gameObject.SetActive(false);

            return this;
        }

        public void CloseThis()
        {
            Back();
        }

        private void InitItems(List<PvpLeaderboardItem.LeaderboardItem> leaderboardItems, PvpLeaderboardItem.LeaderboardItem userData)
        {
            // Sorts the event's own list in place, ascending, so rank 0 comes first.
            leaderboardItems.Sort((i1, i2) => i1.rank.CompareTo(i2.rank));

            string userId = ServiceLocator.Find<PvpProfileManager>().GetUserProfileData().UserId;
            foreach (var i in leaderboardItems)
            {
                var itemClone = item.Clone<PvpLeaderboardItem>(item.transform.parent, false);
                // Matching playerId against the profile's UserId highlights the player inside the
                // list as well as in myItem.
                itemClone.Init(i, i.playerId == userId);
            }
            item.gameObject.SetActive(false);
            myItem.Init(userData, true);
        }
    }
}
