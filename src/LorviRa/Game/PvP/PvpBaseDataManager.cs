/*
 * Holds league rules received from the server, keyed by league id. Init rebuilds the table from a
 * base-data event, and lookups read it either by id or through the leagueInfo property.
 */
using System;
using System.Collections.Generic;
using Network;

namespace LorviRa.Game.PvP {
    public class PvpBaseDataManager : Service {
        Dictionary<int, LeagueInfo> database = new Dictionary<int, LeagueInfo>();

        public PvpBaseDataManager() {
        }

        public void Init(HttpBaseDataEvent data) {
            // Clearing first makes each Init replace the previous data instead of merging with it.
            database.Clear();

            foreach (LeagueInfo info in data.league) {
                // Copies the values so the stored entries do not reference the objects coming from the server
                LeagueInfo result = new LeagueInfo {
                    leagueId = info.leagueId,
                    matchNumber = info.matchNumber,
                    relegationPoint = info.relegationPoint,
                    promotionPoint = info.promotionPoint,
                    promotionGemReward = info.promotionGemReward,
                    matchWinCoinReward = info.matchWinCoinReward,
                    matchCoinCost = info.matchCoinCost,
                    stayingGemReward = info.stayingGemReward,
                    demotionGemReward = info.demotionGemReward
                };
                // Dictionary.Add throws on a repeated leagueId, leaving the table filled only up
                // to that entry.
                database.Add(result.leagueId, result);
            }

        }

        public LeagueInfo GetLeagueInfoById(int id) {
            if (leagueInfo.TryGetValue(id, out LeagueInfo inf)) {
                return inf;
            }

            // An unknown id throws here instead of giving null, and the message carries the id.
            throw new Exception("League info couldn't be found : " + id);
        }

        /// <summary>
        /// Exposes the live internal dictionary, not a copy.
        /// </summary>
        public Dictionary<int, LeagueInfo> leagueInfo {
            get {
                return database;
            }
        }
    }
}
