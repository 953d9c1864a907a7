/*
 * Fills the league guide popup with one row per entry in PvpBaseDataManager.leagueInfo. Each entry
 * is joined with its LeagueDatabase record, which supplies the image and description, while the
 * data manager supplies the rewards and match count. Rows are clones of a template item placed
 * under the template's parent, and the template is hidden afterwards.
 */
using System.Collections.Generic;
using LorviRa.Game.PvP;
using TelreTro;
using UnityEngine;

namespace LorviRa.Presentation.PvP
{
    public class Popup_PvpDivisionGuide : GameState
    {
        public PvpDivisionGuidItem item;

        public Popup_PvpDivisionGuide Setup()
        {
            InitItems();
            item.gameObject.SetActive(false);
            AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpLeagueGuide);

            return this;
        }

        public void CloseThis()
        {
            Back();
        }

        private void InitItems()
        {
            LeagueDatabase leagueDatabase = ServiceLocator.Find<LeagueDatabase>();
            Dictionary<int, LeagueInfo> leagueInfos = ServiceLocator.Find<PvpBaseDataManager>().leagueInfo;

            foreach (KeyValuePair<int, LeagueInfo> leagueInfo in leagueInfos)
            {
                var dbLeagueInfo = leagueDatabase.GetById(leagueInfo.Value.leagueId);
                // Leagues with no database record are skipped, so the guide can show fewer rows
                // than leagueInfo holds.
                if (dbLeagueInfo != null)
                {
                    Sprite sprite = dbLeagueInfo.image;
                    string description = dbLeagueInfo.description;
                    PvpDivisionGuidItem.DivisionItem item = new PvpDivisionGuidItem.DivisionItem()
                    {
                        platformImage = sprite,
                        divisionTitle = description,
                        gemRewardValue = leagueInfo.Value.promotionGemReward,
                        coinRewardValue = leagueInfo.Value.matchWinCoinReward,
                        matchCountValue = leagueInfo.Value.matchNumber,
                        divisionNumber = leagueInfo.Value.leagueId
                    };

                    // The local item shadows the field, hence this.item for the template. Rows
                    // appear in the dictionary's enumeration order, with no sorting.
                    var i = this.item.Clone<PvpDivisionGuidItem>(this.item.transform.parent, false);
                    i.Init(item);
                }
            }
        }
    }
}
