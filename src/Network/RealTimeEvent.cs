/*
 * Defines messages sent to the real-time server, each pairing a numeric code with a JSON payload.
 * GetJsonString builds a base object holding playerId and then lets the subclass add its own
 * fields through FillData. Each subclass returns its RealTimeMessages value from GetCode and also
 * from a static Code(), so the code can be read without an instance.
 */
using System.Collections.Generic;
using NiceJson;

namespace Network
{
    public abstract class RealTimeEvent : GameEvent
    {
        public string playerId;
        public abstract int GetCode();
        protected abstract void FillData(JsonObject jsonObj);

        /// <summary>
        /// Builds the base object before calling FillData, so subclasses only add their own fields
        /// and playerId is always the first key added.
        /// </summary>
        public string GetJsonString()
        {
            JsonObject obj = GetBaseJsonObject();
            FillData(obj);
            return obj.ToJsonString();
        }

        private JsonObject GetBaseJsonObject()
        {
            return new JsonObject {{"playerId", playerId}};
        }
    }

    [System.Serializable]
    public class RealTimeReadyEvent : RealTimeEvent
    {
        /// <summary>
        /// A READY message carries nothing beyond playerId.
        /// </summary>
        protected override void FillData(JsonObject jsonObj)
        {
        }

        public static int Code()
        {
            return (int) RealTimeMessages.READY;
        }

        public override int GetCode()
        {
            return Code();
        }
    }

    [System.Serializable]
    public class RealTimeDeliverEvent : RealTimeEvent
    {
        public int recipeId;
        public int scoreBase, scoreTips, scorePremiumIngredient;

        /// <summary>
        /// For example, recipeId 4 and scores 100, 20 and 5 produce playerId plus recipeId 4,
        /// scoreBase 100, scoreTips 20 and scorePremiumIngredient 5.
        /// </summary>
        protected override void FillData(JsonObject jsonObj)
        {
            jsonObj.Add("recipeId", recipeId);
            jsonObj.Add("scoreBase", scoreBase);
            jsonObj.Add("scoreTips", scoreTips);
            jsonObj.Add("scorePremiumIngredient", scorePremiumIngredient);
        }

        public static int Code()
        {
            return (int) RealTimeMessages.DELIVER;
        }

        public override int GetCode()
        {
            return Code();
        }
    }

    [System.Serializable]
    public class RealTimeMatchCommitedEvent : RealTimeEvent
    {
        /// <summary>
        /// A COMMIT message carries nothing beyond playerId.
        /// </summary>
        protected override void FillData(JsonObject jsonObj)
        {
        }

        public static int Code()
        {
            return (int) RealTimeMessages.COMMIT;
        }

        public override int GetCode()
        {
            return Code();
        }
    }


    [System.Serializable]
    public class RealTimeMatchMadeEvent : RealTimeEvent
    {
        public string userId;
        public string userName;
        public int avatarId;
        public int chefHat;
        /// <summary>
        /// Both lists are created at declaration, so FillData can loop over them on a new event
        /// without a null check.
        /// </summary>
        public List<int> powerUps = new List<int>();
        public List<int> premiumIngredients = new List<int>();

        /// <summary>
        /// Copies both lists into JSON arrays in their order; an empty list becomes an empty array.
        /// </summary>
        protected override void FillData(JsonObject jsonObj)
        {
            jsonObj.Add("userId", userId);
            jsonObj.Add("userName", userName);
            jsonObj.Add("avatarId", avatarId);
            jsonObj.Add("chefHat", chefHat);
            JsonArray jsonPowerUps = new JsonArray();
            foreach (int powerUp in powerUps)
            {
                jsonPowerUps.Add(powerUp);
            }

            JsonArray jsonPremiumIngredients = new JsonArray();
            foreach (int premiumIngredient in premiumIngredients)
            {
                jsonPremiumIngredients.Add(premiumIngredient);
            }

            jsonObj.Add("powerUps", jsonPowerUps);
            jsonObj.Add("premiumIngredients", jsonPremiumIngredients);
        }

        public static int Code()
        {
            return (int) RealTimeMessages.MATCH_MADE;
        }

        public override int GetCode()
        {
            return Code();
        }
    }
}
