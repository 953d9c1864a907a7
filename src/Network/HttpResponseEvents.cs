/*
 * Response payload types for server calls, each a game event whose public fields mirror the reply.
 * The base class supplies assertion helpers. Subclasses override Validate to check their required
 * fields, and the first failed check throws. Validate does nothing unless overridden, so types
 * such as the repair kitchen event accept any content.
 */
using System;
using System.Collections.Generic;
using LorviRa.Game.PvP;
using LorviRa.Presentation.PvP;
using static LorviRa.Presentation.PvP.PvpLeaderboardItem;
using UnityEngine;

namespace Network
{
    /**
     * Every HttpResponseEvent represents a HttpRequest response.
     * Contains also validation for the object when it constructed from the response
     */
    public abstract class HttpResponseEvent : GameEvent
    {
        protected HttpResponseEvent()
        {
        }

        public virtual void Validate()
        {
        }

        protected void Assert(bool condition)
        {
            // The message includes the runtime type, for example "Assertion error in
            // Network.HttpLoginEvent", so one generic exception still shows which response failed.
            if(!condition)
                throw new Exception($"Assertion error in {GetType()}");
        }

        protected void AssertNot(bool condition)
        {
            Assert(!condition);
        }

        protected void AssertNotEmpty<T>(ICollection<T> collection)
        {
            // Null and empty both fail, so a missing array and an empty one are treated alike.
            Assert(collection != null && collection.Count > 0);
        }
    }

    [Serializable]
    public class HttpBaseDataEvent : HttpResponseEvent
    {
        public LeagueInfo[] league;
        public string nakamaAddress;
        public int nakamaPort;

        public HttpBaseDataEvent() : base()
        {
        }

        public override void Validate()
        {
            // Only the league list is checked; the address and port may be empty or zero.
            AssertNotEmpty(league);
        }
    }

    [Serializable]
    public class HttpLoginEvent : HttpResponseEvent
    {
        public int[] avatar;
        public string cohortId;
        public string id;
        public string invitationCode;
        public int invitationCount;
        public int[] league;
        public string nickName;
        public string token;
        public WalletTransaction walletTransaction;

        public HttpLoginEvent() : base()
        {
        }

        public override void Validate()
        {
            // A login reply without an id fails; the token is not checked.
            AssertNot(id.IsNullOrEmpty());
        }

        public class WalletTransaction
        {
            public int[] timer;
            public int[] wallet;
            public int[] walletChange;
            public WalletTransaction()
            {
            }
        }
    }

    [Serializable]
    public class HttpMatchSequenceEvent : HttpResponseEvent
    {
        public int[][] sequence;
        public float duration;
        public int maxSlot;
        public bool isBurningActive;
        public string region;

        public HttpMatchSequenceEvent() : base()
        {
        }

        public override void Validate()
        {
            // Both numbers must be strictly positive, so a zero duration fails; for the jagged
            // sequence only the outer array must be non-empty.
            Assert(maxSlot > 0);
            Assert(duration > 0);
            AssertNotEmpty(sequence);
            AssertNot(region.IsNullOrEmpty());
        }
    }
    
    [Serializable]
    public class HttpInitMatchEvent : HttpResponseEvent
    {
        public int[] validPowerUps;
        public int[] validPremiumIngredients;
        public HttpInitMatchEvent() : base()
        {
        }

        public override void Validate()
        {
            // Both arrays must be non-empty, so a match with no allowed power-ups fails
            // validation.
            AssertNotEmpty(validPremiumIngredients);
            AssertNotEmpty(validPowerUps);
        }
    }

    [Serializable]
    public class HttpPvpResultEvent : HttpResponseEvent
    {
        public Dictionary<string, PvpResultUser> changes;
        public string winnerId;

        public float retryDelay;

        public HttpPvpResultEvent() : base()
        {
        }

        public override void Validate()
        {
            // A positive retryDelay relaxes the check: retryDelay 2 with no changes passes, while
            // retryDelay 0 with no changes throws.
            if (retryDelay <= 0)
                AssertNotEmpty(changes);
        }

        public class PvpResultUser
        {
            public int scoreBase;
            public int scorePremiumIngredient;
            public int scoreTips;
            public int coinReward;
            public int[] timer;
            public int[] wallet;
            public int[] walletChange;
            public int[] league;
            public PvpResultUser()
            {
            }

            public int GetTotalScore()
            {
                // Sums three parts, for example 100 base + 20 premium + 5 tips = 125; coinReward
                // is not included.
                return scoreBase + scorePremiumIngredient + scoreTips;
            }
            
            public int GetChefHat()
            {
                // Reads the first wallet slot and throws if wallet is null or empty.
                return wallet[0];
            }
           
        }
    }
    
    [Serializable]
    public class HttpRepairKitchenEvent : HttpResponseEvent
    {
        public HttpRepairKitchenEvent() : base()
        {
        }
    }

    [Serializable]
    public class HttpMatchParametersEvent : HttpResponseEvent
    {
        public List<MatchMakingParamtersData> steps;

        public HttpMatchParametersEvent() : base()
        {
        }

        public override void Validate()
        {
            AssertNotEmpty(steps);
        }
    }

    [Serializable]
    public class HttpLeagueClaimEvent : HttpResponseEvent
    {
        public int leagueId;
        public int matchCount;
        public int matchDone;
        public int matchWin;
        public WalletTransaction walletTransaction;

        public HttpLeagueClaimEvent() : base()
        {
        }

        /// <summary>
        /// Accepts any content, including a null wallet transaction.
        /// </summary>
        public override void Validate()
        {
        }

        public class WalletTransaction
        {
            public int[] timer;
            public int[] wallet;
            public int[] walletChange;
            public WalletTransaction()
            {
            }
        }
    }

    [Serializable]
    public class HttpLeaderboardDataEvent : HttpResponseEvent
    {
        public LeaderboardItem player;
        public List<LeaderboardItem> records;

        public HttpLeaderboardDataEvent() : base()
        {
            
        }

        public override void Validate()
        {
            // Only the records list must be non-empty; the player entry may be null.
            AssertNotEmpty(records);
        }
    }
}
