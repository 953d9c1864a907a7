/*
 * Builds the game's HTTP requests and turns each JSON reply into a typed event. Each public Send
 * method builds a request with HTTPRequestBuilder and takes its JSON body from a matching body
 * method. SendFinalRequest then hands the request to the ServerManager found through
 * ServiceLocator. On success, the reply is parsed either by GeneralTryParseData, for replies
 * JsonUtility can map directly, or by a hand-written parser for nested arrays and dictionaries.
 * The parser calls Validate and then a handler that propagates the event on the EventManager. Any
 * exception thrown while parsing or validating goes to HandleParseException, which calls onFailure
 * and broadcasts two error events.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using LorviRa.Foundation.Base.Server;
using LorviRa.Game.PvP;
using LorviRa.Utiltiy.Base;
using NiceJson;
namespace Network
{
    public class NetworkHttpObject
    {
        /// <summary>
        /// Prefix for every request URL; each Send method appends its own route path to it.
        /// </summary>
        public const string UrlAddress = "api.srv1.kitchen.example";


        public NetworkHttpObject()
        {
        }

        /// <summary>
        /// Fetches base game data; the reply is parsed directly into HttpBaseDataEvent.
        /// </summary>
        public void SendBaseDataRequest(Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.GET)
                .SetURL($"{UrlAddress}/game/base")
                .SetBody(GetBaseDataRequestBody());
            SendFinalRequest(builder.Build(), (data) =>
            {
                GeneralTryParseData<HttpBaseDataEvent>(data, BaseDataSucceed, onFailure);
            }, onFailure);
        }

        /// <summary>
        /// Returns the body of an empty JsonObject; GetInitMatchRequestBody also falls back to this
        /// body.
        /// </summary>
        internal string GetBaseDataRequestBody()
        {
            var jsonObject = new JsonObject();
            return jsonObject.ToJsonString();
        }

        /// <summary>
        /// Stores the real-time address and port from the reply on the ServerManager first, and
        /// only then propagates the event.
        /// </summary>
        private void BaseDataSucceed(HttpBaseDataEvent dataEvent)
        {
            ServiceLocator.Find<ServerManager>().SetRealTimeAddress(dataEvent.nakamaAddress, dataEvent.nakamaPort);
            ServiceLocator.Find<EventManager>().Propagate(dataEvent);
        }


        /// <summary>
        /// Logs in by device identity; the reply needs the custom parser below because it holds a
        /// nested wallet object.
        /// </summary>
        public void SendLoginRequest(Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/account/login")
                .SetBody(GetLoginRequestBody());
            SendFinalRequest(builder.Build(), (data) => { TryParsePVPLogin(data, LoginSucceed, onFailure); }, onFailure);
        }

        /// <summary>
        /// JsonUtility fills the flat fields from the whole reply. walletTransaction is then taken
        /// from the JsonNode, parsed on its own into its nested type and assigned back. An
        /// exception from either parse or from Validate is routed to HandleParseException, so
        /// onSuccess runs only for a fully parsed and validated event.
        /// </summary>
        private void TryParsePVPLogin(JsonNode data, Action<HttpLoginEvent> onSuccess, Action onFailure)
        {
            try
            {
                var loginEvent = UnityEngine.JsonUtility.FromJson<HttpLoginEvent>(data.ToJsonString());
                var wallet = data["walletTransaction"];
                loginEvent.walletTransaction =
                    UnityEngine.JsonUtility.FromJson<HttpLoginEvent.WalletTransaction>(wallet.ToJsonString());
                loginEvent.Validate();
                onSuccess(loginEvent);
            }
            catch (Exception e)
            {
                HandleParseException(e, onFailure, typeof(HttpLoginEvent));
            }
        }

        internal string GetLoginRequestBody()
        {
            // The account is identified only by Unity's device unique identifier, so the same
            // device always sends the same identity.
            var jsonObject = new JsonObject {{"identity", UnityEngine.SystemInfo.deviceUniqueIdentifier}};
            return jsonObject.ToJsonString();
        }

        /// <summary>
        /// Stores the token on the ServerManager before propagating the event.
        /// </summary>
        private void LoginSucceed(HttpLoginEvent dataEvent)
        {
            ServiceLocator.Find<ServerManager>().SetAccessToken(dataEvent.token);
            ServiceLocator.Find<EventManager>().Propagate(dataEvent);
        }

        public void SendUpdateAccountRequest(int avatarId, string userName, Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/account/update")
                .SetBody(GetUpdateAccountRequestBody(avatarId, userName));
            // Parses the reply as an HttpLoginEvent. Unlike LoginSucceed, UpdateAccountSucceeded
            // only propagates the event and never updates the access token.
            SendFinalRequest(builder.Build(),
                (data) => { GeneralTryParseData<HttpLoginEvent>(data, UpdateAccountSucceeded, onFailure); }, onFailure);
        }

        /// <summary>
        /// The avatar id is wrapped in a one-element array. For example, avatarId 3 and name "chef"
        /// give a body whose avatar is [3] and whose nickName is "chef".
        /// </summary>
        internal string GetUpdateAccountRequestBody(int avatarId, string userName)
        {
            var jsonObject = new JsonObject();
            var arrayData = new JsonArray();
            arrayData.Add(avatarId);
            jsonObject.Add("avatar", arrayData);
            jsonObject.Add("nickName", userName);
            return jsonObject.ToJsonString();
        }

        private void UpdateAccountSucceeded(HttpLoginEvent dataEvent)
        {
            ServiceLocator.Find<EventManager>().Propagate(dataEvent);
        }

        public void SendInitMatchRequest(Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/match/init")
                .SetBody(GetInitMatchRequestBody());
            SendFinalRequest(builder.Build(),
                (data) => { GeneralTryParseData<HttpInitMatchEvent>(data, InitMatchSucceed, onFailure); }, onFailure);
        }

        /// <summary>
        /// Sends a snapshot of the player's progress, read from KitchenManagerUtility and the game
        /// manager's player, nested under a top-level "data" key. The local named jsonArray is a
        /// JsonObject that holds these fields.
        /// </summary>
        private string GetInitMatchRequestBody()
        {
            try
            {
                var jsonArray = new JsonObject();
                jsonArray.Add("gem", KitchenManagerUtility.GetGemInventory());
                jsonArray.Add("gold", KitchenManagerUtility.GetGoldInventory());
                jsonArray.Add("energy", KitchenManagerUtility.GetEnergyInventory());
                jsonArray.Add("playerLevel", Base.gameManager.player.level.ToString());
                jsonArray.Add("maxStage", KitchenManagerUtility.GetMaxPlayedLevelIndexStr());
                jsonArray.Add("maxStar", KitchenManagerUtility.GetMaxPlayedLevelStars());
                jsonArray.Add("xp", KitchenManagerUtility.GetXpInventory());
                jsonArray.Add("regionsCount", Base.gameManager.player.regions.Count);
                // Holds the id of the equipped item, or the default item, of each current
                // convertor, in the player's convertor order.
                var inventory = new JsonArray();
                foreach (var convertorData in Base.gameManager.player.currentConvertors)
                    inventory.Add(convertorData.CurrentEquipedItemOrDefault().id);
                jsonArray.Add("inventory", inventory);
                // Maps each mega ingredient's English display name to how many of it were found.
                var megaIngredients = new JsonObject();
                foreach (var levelDataMegaIngredient in Base.gameManager.player.megaIngredients)
                    megaIngredients.Add(
                        levelDataMegaIngredient.megaIngredientRef.displayName_en,
                        levelDataMegaIngredient.numberFound);
                jsonArray.Add("megaIngredients", megaIngredients);
                var jsonObject = new JsonObject();
                jsonObject.Add("data", jsonArray);
                return jsonObject.ToJsonString();
            }
            catch (Exception exception)
            {
                // If any part of the snapshot throws, the error is logged and the request still
                // goes out with the empty base body.
                UnityEngine.Debug.LogErrorFormat("Exception in GetInitMatchRequestBody:\n{0}", exception);
                return GetBaseDataRequestBody();
            }
        }

        private void InitMatchSucceed(HttpInitMatchEvent dataEvent)
        {
            ServiceLocator.Find<EventManager>().Propagate(dataEvent);
        }

        /// <summary>
        /// The parsed steps are not propagated as an event; they go straight to the caller's
        /// onSucess.
        /// </summary>
        public void SendMatchMakingParametersRequest(int[] selectedPremiumIngredients, int[] selectedPowerUps,
            [NotNull] Action<HttpMatchParametersEvent> onSucess, Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/match/mmr")
                .SetBody(CreateMatchSequencenRequestBody(selectedPremiumIngredients, selectedPowerUps));
            SendFinalRequest(builder.Build(),
                (data) => { TryParseMatchMakingSteps(data, onSucess, onFailure); }, onFailure);
        }

        private string CreateMatchSequencenRequestBody(int[] selectedPremiumIngredients, int[] selectedPowerUps)
        {
            var jsonObject = new JsonObject();
            jsonObject.Add("premiumIngredient", ToJsonArray(selectedPremiumIngredients));
            jsonObject.Add("powerUps", ToJsonArray(selectedPowerUps));
            return jsonObject.ToJsonString();
        }

        /// <summary>
        /// Copies the ints into a new JsonArray in order; for example, { 2, 5 } becomes a
        /// two-element array 2, 5.
        /// </summary>
        private JsonArray ToJsonArray(int[] values)
        {
            JsonArray array = new JsonArray();
            values.ForEach(v => { array.Add(v); });
            return array;
        }

        /// <summary>
        /// Expects "matchMaking" to be an array of steps, each with an "expirySec" number and a
        /// "parameters" object whose values are arrays of numbers. For example, a step with
        /// expirySec 10 and parameters { level: [1, 5, 2] } becomes one step with timeout 10 and a
        /// "level" parameter built from 1, 5 and 2. A value of the wrong shape makes a cast throw,
        /// and the whole reply is then reported as a parse failure.
        /// </summary>
        private void TryParseMatchMakingSteps(JsonNode data, [NotNull] Action<HttpMatchParametersEvent> onSucess,
            Action onFailure)
        {
            try
            {
                var jsonMatchSequence = new HttpMatchParametersEvent();
                jsonMatchSequence.steps = new List<MatchMakingParamtersData>();
                JsonArray jsonArray = (JsonArray) data["matchMaking"];
                foreach (JsonNode node in jsonArray)
                {
                    var sequencenStep = new MatchMakingParamtersData();
                    sequencenStep.SetTimeout((int) node["expirySec"]);
                    JsonObject parameters = (JsonObject) node["parameters"];
                    foreach (string key in parameters.Keys)
                    {
                        var values = (JsonArray) parameters[key];
                        // Only the first three values of each parameter array are read; any
                        // further entries are ignored.
                        sequencenStep.AddParameter(key, (long) values[0], (long) values[1], (long) values[2]);
                    }
                    jsonMatchSequence.steps.Add(sequencenStep);
                }

                // Validate runs only after every step is built, so onSucess never receives a
                // partly filled list.
                jsonMatchSequence.Validate();
                onSucess(jsonMatchSequence);
            }
            catch (Exception e)
            {
                HandleParseException(e, onFailure, typeof(HttpMatchParametersEvent));
            }
        }
        /// <summary>
        /// Requests the sequence for a match; MatchSucceeded propagates the parsed
        /// HttpMatchSequenceEvent.
        /// </summary>
        public void SendMatchSequenceRequest(string matchId, Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/match/sequence")
                .SetBody(GetMatchSequencenRequestBody(matchId));
            SendFinalRequest(builder.Build(),
                (data) => { TryParseMatchData(data, MatchSucceeded, onFailure); }, onFailure);
        }

        internal string GetMatchSequencenRequestBody(string matchId)
        {
            var jsonObject = new JsonObject();
            jsonObject.Add("matchId", matchId);
            return jsonObject.ToJsonString();
        }

        /// <summary>
        /// JsonUtility fills the flat fields of the event. It does not deserialize jagged arrays,
        /// so "sequence" is rebuilt by hand from the parsed JSON and assigned to the event before
        /// Validate runs.
        /// </summary>
        private void TryParseMatchData(JsonNode data, Action<HttpMatchSequenceEvent> onSuccess, Action onFailure)
        {
            try
            {
                var jsonMatchSequence = UnityEngine.JsonUtility.FromJson<HttpMatchSequenceEvent>(data.ToJsonString());
                var jsonData = JsonNode.ParseJsonString(data.ToJsonString());
                var httpMatchSequenceEvent = new HttpMatchSequenceEvent();
                var sequence = jsonData["sequence"].As<JsonArray>();
                var seq = new int[sequence.Count][];
                // Each entry must be an array of at least two numbers, and only the first two are
                // kept. For example, [[3,1],[7,0]] becomes { {3,1}, {7,0} }.
                for (int i = 0; i < sequence.Count; i++)
                {
                    seq[i] = new int[2];
                    seq[i][0] = (int) sequence[i].As<JsonArray>()[0];
                    seq[i][1] = (int) sequence[i].As<JsonArray>()[1];
                }

                jsonMatchSequence.sequence = seq;
                jsonMatchSequence.Validate();
                onSuccess(jsonMatchSequence);
            }
            catch (Exception e)
            {
                HandleParseException(e, onFailure, typeof(HttpMatchSequenceEvent));
            }
        }

        private void MatchSucceeded(HttpMatchSequenceEvent dataEvent)
        {
            ServiceLocator.Find<EventManager>().Propagate(dataEvent);
        }

        public void SendResultPvpRequest(Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/match/result")
                .SetBody(GetResultPvpBody());
            SendFinalRequest(builder.Build(),
                (data) => { TryParsePVPResult(data, ResultSucceed, onFailure); }, onFailure);
        }

        /// <summary>
        /// Reads the match id from the current PvP match data held by PvpProfileManager. This call
        /// sits outside any try block.
        /// </summary>
        internal string GetResultPvpBody()
        {
            var jsonObject = new JsonObject();
            jsonObject.Add("matchId", ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData().PvpMatchId);
            return jsonObject.ToJsonString();
        }

        /// <summary>
        /// "changes" maps each user key to a per-user result that JsonUtility parses. winnerId and
        /// retryDelay are read with explicit casts, so a value of the wrong type throws and the
        /// reply is reported as a parse failure.
        /// </summary>
        public void TryParsePVPResult(JsonNode data, Action<HttpPvpResultEvent> onSuccess, Action onFailure)
        {
            try
            {
                var resultPvp = new HttpPvpResultEvent();
                resultPvp.winnerId = "0";
                resultPvp.changes = new Dictionary<string, HttpPvpResultEvent.PvpResultUser>();
                JsonObject changes = (JsonObject) data["changes"];
                foreach (string key in changes.Keys)
                {
                    resultPvp.changes.Add(key,
                        UnityEngine.JsonUtility.FromJson<HttpPvpResultEvent.PvpResultUser>(changes[key].ToJsonString()));
                }

                // These casts run after the changes loop, so a bad value here discards the
                // dictionary that was already built.
                resultPvp.winnerId = (string) data["winnerId"];
                resultPvp.retryDelay = (float) data["retryDelay"];
                resultPvp.Validate();
                onSuccess(resultPvp);
            }
            catch (Exception e)
            {
                HandleParseException(e, onFailure, typeof(HttpPvpResultEvent));
            }
        }

        private void ResultSucceed(HttpPvpResultEvent resultData)
        {
            ServiceLocator.Find<EventManager>().Propagate(resultData);
        }

        public void SendRepairKitchenRequest(Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/match/repair")
                .SetBody(GetRepairKitchenRequestBody());
            // The reply is not parsed. A successful request propagates a new
            // HttpRepairKitchenEvent whatever the server returned.
            SendFinalRequest(builder.Build(), RepairKitchenSucceed, onFailure);
        }

        private string GetRepairKitchenRequestBody()
        {
            var jsonObject = new JsonObject();
            return jsonObject.ToJsonString();
        }

        private void RepairKitchenSucceed(JsonNode data)
        {
            ServiceLocator.Find<EventManager>().Propagate(new HttpRepairKitchenEvent());
        }

        public void SendLeagueClaimRequest(Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetURL($"{UrlAddress}/league/claim")
                .SetBody(GetLeagueClaimRequestBody());
            // Parses the reply directly into HttpLeagueClaimEvent, which is then propagated.
            SendFinalRequest(builder.Build(),
                (data) => { GeneralTryParseData<HttpLeagueClaimEvent>(data, LeagueClaimSucceeded, onFailure); },
                onFailure);
        }

        internal string GetLeagueClaimRequestBody()
        {
            var jsonObject = new JsonObject();
            return jsonObject.ToJsonString();
        }

        private void LeagueClaimSucceeded(HttpLeagueClaimEvent dataEvent)
        {
            ServiceLocator.Find<EventManager>().Propagate(dataEvent);
        }

        public void SendLeaderboardRequest(Action onFailure)
        {
            var builder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.GET)
                .SetURL($"{UrlAddress}/leader-board/score")
                .SetBody(GetLeaderboardRequestBody());
            // Parses the reply directly into HttpLeaderboardDataEvent, which is then propagated.
            SendFinalRequest(builder.Build(),
                (data) => { GeneralTryParseData<HttpLeaderboardDataEvent>(data, LeaderboardSucceed, onFailure); },
                onFailure);
        }

        internal string GetLeaderboardRequestBody()
        {
            var jsonObject = new JsonObject();
            return jsonObject.ToJsonString();
        }

        private void LeaderboardSucceed(HttpLeaderboardDataEvent dataEvent)
        {
            ServiceLocator.Find<EventManager>().Propagate(dataEvent);
            return;
        }

        /// <summary>
        /// If no ServerManager is found, the request is dropped quietly and neither onSuccess nor
        /// onFailure ever runs.
        /// </summary>
        private void SendFinalRequest(HTTPRequest request, Action<JsonNode> onSuccess, Action onFailure)
        {
            var serverManager = ServiceLocator.Find<ServerManager>();
            if (serverManager != null)
                serverManager.SendHttpRequest(request, onSuccess, onFailure);
        }

        /// <summary>
        /// Used for replies whose fields JsonUtility maps directly onto T. The node is turned back
        /// into a string because JsonUtility reads JSON text. Validate throws to reject data, which
        /// leads to the same failure path as a parse error.
        /// </summary>
        private void GeneralTryParseData<T>(JsonNode data, Action<T> onSuccess, Action onFailure)
            where T : HttpResponseEvent
        {
            try
            {
                var eventData = UnityEngine.JsonUtility.FromJson<T>(data.ToJsonString());
                eventData.Validate();
                onSuccess(eventData);
            }
            catch (Exception e)
            {
                HandleParseException(e, onFailure, typeof(T));
            }
        }

        /// <summary>
        /// Logs the exception and calls onFailure first. It then broadcasts a generic
        /// HttpExceptionEvent and an HttpParseExceptionEvent naming the expected reply type, with
        /// this object as sender for both.
        /// </summary>
        private void HandleParseException(Exception e, Action onFailure, Type requestType)
        {
            UnityEngine.Debug.LogError(e);
            onFailure();
            ServiceLocator.Find<EventManager>().Propagate(new HttpExceptionEvent(String.Empty, String.Empty), this);
            ServiceLocator.Find<EventManager>().Propagate(new HttpParseExceptionEvent(requestType), this);
        }

        private void Assert(bool condition)
        {
            if (!condition)
                throw new Exception();
        }

        private void AssertNot(bool condition)
        {
            Assert(!condition);
        }

        private void AssertNotEmpty<T>(ICollection<T> collection)
        {
        }
    }
}
