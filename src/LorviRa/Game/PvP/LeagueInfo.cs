using System;

namespace LorviRa.Game.PvP
{
    /// <summary>
    /// One league's rules and rewards, as the server's base data sends them.
    /// </summary>
    [Serializable]
    public class LeagueInfo
    {
        public int leagueId;
        public int matchNumber;
        public int relegationPoint;
        public int promotionPoint;
        public int promotionGemReward;
        public int matchWinCoinReward;
        public int matchCoinCost;
        public int stayingGemReward;
        public int demotionGemReward;
    }
}
