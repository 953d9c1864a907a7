/*
 * Receives game events through ProcessEvent, turns each recognized one into an
 * AdjustCustomEventParams, and sends it to both Adjust and DevToDev. InternalInit must run first,
 * because it fills parameterCallbacks. That table maps the parameter names produced by
 * AdjustScriptableObject to an output key and a function that reads the current game value. Before
 * sending, AddEventParameters asks the asset which names the event type needs and stores the
 * matching callbacks in the event's parameters. SendAdjustEvent then forwards the parameters as
 * Adjust partner parameters, and SendDevtodevEvent packs them into paired DevToDev fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorviRa.AntiCheat;
using LorviRa.Data.Configuration;
using LorviRa.Game.DailyRewardManagement;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Game.Gameplay;
using LorviRa.Presentation.DailyRewardPresentation;

/// <summary>
/// Analytics child class based on DevToDev
/// </summary>

namespace LorviRa.Overlay.Analytics
{
    public class AnalyticsAdjust : BasicAnalyticsManager
    {
        /// <summary>
        /// Decides which extra parameters each event type receives. When unassigned, events carry
        /// only the parameters their handler set.
        /// </summary>
        public AdjustScriptableObject adjustEventsData;

        // Parameter callbacks
        protected Dictionary<string, ParameterCallback> parameterCallbacks;

        /// <summary>
        /// Pairs the key written into the event parameters with a function that produces its value
        /// as a string.
        /// </summary>
        public struct ParameterCallback
        {
            public ParameterCallback(string paramName, Func<string> callback)
            {
                this.paramName = paramName;
                this.callback = callback;
            }
            public string paramName;
            public Func<string> callback;
        }

        protected override void InternalInit()
        {
            // Keys must match the names AdjustScriptableObject returns, because AddEventParameters
            // skips names without an entry. Dictionary.Add throws on a repeated key, so each name
            // is registered once.
            parameterCallbacks = new Dictionary<string, ParameterCallback>();
            parameterCallbacks.Add("SessionNumber", new ParameterCallback("session", () => AnalyticsManager.SessionNumber()));
            parameterCallbacks.Add("TimeInSession", new ParameterCallback("time_in_session", () => AnalyticsManager.SessionTime()));
            parameterCallbacks.Add("PlayerLevel", new ParameterCallback("player_level", () => Base.gameManager.player.level.ToString()));
            parameterCallbacks.Add("MaxStage", new ParameterCallback("max_stage", () => KitchenManagerUtility.GetMaxPlayedLevelIndexStr()));
            parameterCallbacks.Add("MaxStar", new ParameterCallback("max_star", () => KitchenManagerUtility.GetMaxPlayedLevelStars()));
            parameterCallbacks.Add("Xp", new ParameterCallback("player_xp", () => AnalyticsManager.XP()));
            parameterCallbacks.Add("Energy", new ParameterCallback("currency1_inv", () => AnalyticsManager.Energy()));
            parameterCallbacks.Add("Gold", new ParameterCallback("currency2_inv", () => AnalyticsManager.Gold()));
            parameterCallbacks.Add("Gem", new ParameterCallback("currency3_inv", () => AnalyticsManager.Gem()));
            parameterCallbacks.Add("Salt", new ParameterCallback("currency4_inv", () => AnalyticsManager.Salt()));
            parameterCallbacks.Add("Star", new ParameterCallback("cur_star", () =>
            {
                // Returns an empty string when no level or level config is loaded, so the
                // parameter is still set.
                if (KitchenManager.level != null && KitchenManager.level.levelConfig != null)
                {
                    return KitchenManager.level.levelConfig.star.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }));
            parameterCallbacks.Add("Stage", new ParameterCallback("cur_stage", () =>
            {
                if (KitchenManager.level != null && KitchenManager.level.levelRef != null)
                {
                    return KitchenManager.level.levelRef.levelIndex.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }));
            parameterCallbacks.Add("MatchId", new ParameterCallback("match_id", () => AnalyticsManager.MatchId()));
            parameterCallbacks.Add("InternetStatus", new ParameterCallback("internet_status", () => AnalyticsManager.internetStatus));
            // The three timing names all write to the same timeInPage key.
            // AdjustScriptableObject's base set picks exactly one of them per event type, but its
            // flags can add others.
            parameterCallbacks.Add("TimeInMatch", new ParameterCallback(AnalyticsManager.Param.timeInPage, () => KitchenManagerUtility.GetTimeInGame().ToString()));
            parameterCallbacks.Add("TimeInShop", new ParameterCallback(AnalyticsManager.Param.timeInPage, () => State_Shop.ShopTimer.ToString()));
            // Tutorial step time always yields an empty string.
            parameterCallbacks.Add("TutorialStepTime", new ParameterCallback(AnalyticsManager.Param.timeInPage, () => String.Empty));
        }

        /// <summary>
        /// Type checks run in order and the first match wins. An event matching two checked types
        /// is handled only by the earlier branch, and unmatched events are ignored.
        /// </summary>
        protected override void ProcessEvent(GameEvent evt)
        {
            if (evt is AdjustCustomEventParams)
            {
                SendAdjustEvent(evt as AdjustCustomEventParams);
            }
            else if (evt is AudioSettingChangedEvent)
            {
                ProcessAudioSettingEvent(evt as AudioSettingChangedEvent);
            }
            else if (evt is PopupEvent)
            {
                ProcessPopupOpenCloseEvent(evt as PopupEvent);
                // Opening the daily reward popup sends both the generic popup event and its own
                // popup event.
                if (evt is PopupOpenEvent && (evt as PopupEvent).popupType.Equals(typeof(Popup_DailyReward)))
                {
                    ProcessDailyRewardPopupOpenEvent();
                }
            }
            else if (evt is OpenUrlSettingsEvent)
            {
                ProcessOpenUrlSettingsEvent(evt as OpenUrlSettingsEvent);
            }
            else if (evt is PauseMenuEvent)
            {
                ProcessPauseMenuEvents(evt as PauseMenuEvent);
            }
            else if (evt is DailyRewardClaimedEvent)
            {
                ProcessDailyRewardClaimedEvent(evt as DailyRewardClaimedEvent);
            }
            else if (evt is TrashedEvent)
            {
                ProcessTrashEvent(evt as TrashedEvent);
            }
            else if (evt is StageFinishEvent)
            {
                ProcessStageFinishedEvent(evt as StageFinishEvent);
            }
            else if (evt is CustomerScoreAppliedEvent)
            {
                ProcessCustomerServicedEvent(evt as CustomerScoreAppliedEvent);
            }
            else if (evt is CheatEvent)
            {
                ProcessCheatEvent(evt as CheatEvent);
            }
        }

        /// <summary>
        /// Events of type NONE are dropped here, so nothing reaches Adjust or DevToDev for them.
        /// Configured parameters are added before the loop reads Params(), so both senders see
        /// them.
        /// </summary>
        private void SendAdjustEvent(AdjustCustomEventParams adjustCustomEventParams)
        {
            if (adjustCustomEventParams.eventName != AnalyticsEventType.NONE)
            {
                AddEventParameters(adjustCustomEventParams.eventName, adjustCustomEventParams.Params());
                string eventToken = adjustCustomEventParams.RefactorEvent();
                var adjustEvent = new com.adjust.sdk.AdjustEvent(eventToken);
                foreach (KeyValuePair<string, object> entry in adjustCustomEventParams.Params())
                {
                    // Null values are skipped, so no partner parameter is added for them.
                    if (entry.Value != null)
                    {
                        if (entry.Key == "revenue")
                        {
                            // A revenue entry sets the event revenue in USD after integer parsing.
                            // It is also added below as an ordinary partner parameter.
                            adjustEvent.setRevenue(int.Parse(entry.Value.ToString()), "USD");
                        }
                        adjustEvent.addPartnerParameter(entry.Key, entry.Value.ToString());
                    }
                }

                // The DevToDev event is sent before the Adjust event is tracked.
                SendDevtodevEvent(adjustCustomEventParams);
                com.adjust.sdk.Adjust.trackEvent(adjustEvent);
                if (debug)
                {
                    Debug.Log("ADJUST Sent: " + adjustCustomEventParams.GetAdjustEventName() + "  Parameters are : " + StringFomratParameters(adjustCustomEventParams.Params()));
                }
            }
        }

        /// <summary>
        /// An SFX change maps to the sound setting event and any other audio change maps to the
        /// music setting event; muted becomes "off", unmuted "on".
        /// </summary>
        private void ProcessAudioSettingEvent(AudioSettingChangedEvent evt)
        {
            var p = BasicAnalyticsManager.EmptyParams();
            var eventType = evt is SFXSettingsChangedEvent ? AnalyticsEventType.SoundSetting_Enabled : AnalyticsEventType.MusicSetting_Enabled;
            var type = evt.isMuted ? "off" : "on";

            p.SetParam(AnalyticsManager.Param.type, type);
            SendAdjustEvent(new AdjustCustomEventParams(eventType, p));
        }

        /// <summary>
        /// Collects base, progress, currency and connectivity values with action "web" and the
        /// literal string "null" as type, under event type NONE.
        /// </summary>
        private void ProcessOpenUrlSettingsEvent(OpenUrlSettingsEvent evt)
        {
            var p = BaseParams();

            AddMaxPlayedStage(p);
            AddXP(p);
            AddEnergy(p);
            AddGemGold(p);
            AddInternetStatus(p);

            var action = "web";
            var type = "null";
            p.SetParam(AnalyticsManager.Param.action, action).SetParam(AnalyticsManager.Param.type, type);
            SendAdjustEvent(new AdjustCustomEventParams(AnalyticsEventType.NONE, p));
        }

        /// <summary>
        /// The action comes from the pause event's subtype. Any other subtype leaves it empty,
        /// while type is copied from the event.
        /// </summary>
        private void ProcessPauseMenuEvents(PauseMenuEvent evt)
        {
            var p = BaseParams();
            AddSecondChanceUsage(p);
            AddStageStar(p);
            AddStageNumber(p);
            AddTimeInGame(p);

            string action = string.Empty;
            if (evt is ResumeGameEvent)
            {
                action = "Resume";
            }
            else if (evt is RetryGameEvent)
            {
                action = "Retry";
            }
            else if (evt is ExitKitchenEvent)
            {
                action = "Exit";
            }
            string type = evt.eventType;
            p.SetParam(AnalyticsManager.Param.action, action).SetParam(AnalyticsManager.Param.type, type);
            SendAdjustEvent(new AdjustCustomEventParams(AnalyticsEventType.NONE, p));
        }

        /// <summary>
        /// DetermineReward overwrites both defaults. Details joins the collection and reward
        /// indices through Concat.
        /// </summary>
        private void ProcessDailyRewardClaimedEvent(DailyRewardClaimedEvent evt)
        {
            string type = string.Empty;
            int amount = 1;
            DetermineReward(evt.dailyReward, out type, out amount);
            var p = BaseParams();
            p.Add(AnalyticsManager.Param.details, Concat(evt.collectionIndex, evt.rewardIndex));
            p.Add(AnalyticsManager.Param.type, type);
            p.Add(AnalyticsManager.Param.amount, amount.ToString());
            SendAdjustEvent(new AdjustCustomEventParams(AnalyticsEventType.DailyRewardClaim, p));
        }

        /// <summary>
        /// Only the settings popup gets a named event type, chosen by open or close. The pause
        /// popup and all other popups keep NONE.
        /// </summary>
        private void ProcessPopupOpenCloseEvent(PopupEvent evt)
        {
            var p = BasicAnalyticsManager.EmptyParams();
            bool isPopupOpen = evt is PopupOpenEvent;
            string type = evt.eventType;
            p.SetParam(AnalyticsManager.Param.type, type);
            AnalyticsEventType eventType = AnalyticsEventType.NONE;
            if (evt.popupType.Equals(typeof(Popup_Settings)))
            {
                eventType = isPopupOpen ? AnalyticsEventType.SettingsSetting_Open : AnalyticsEventType.SettingsSetting_Close;
            }
            else if (evt.popupType.Equals(typeof(Popup_Pause)))
            {
                eventType = AnalyticsEventType.NONE;
            }
            SendAdjustEvent(new AdjustCustomEventParams(eventType, p));
        }

        /// <summary>
        /// Reads the current collection and reward indices from the DailyRewardManager returned by
        /// ServiceLocator.
        /// </summary>
        private void ProcessDailyRewardPopupOpenEvent()
        {
            var p = BaseParams();
            AddStageNumberPlusStars(p);
            int rewardCollectionIndex = ServiceLocator.Find<DailyRewardManager>().CurrentRewardCollectionIndex();
            int rewardIndex = ServiceLocator.Find<DailyRewardManager>().CurrentRewardIndex();
            p.Add(AnalyticsManager.Param.dailyRewardFullIndex, Concat(rewardCollectionIndex, rewardIndex));
            AddEnergy(p);
            AddGemGold(p);
            AddAction(p, "popup");
            AddInternetStatus(p);
            SendAdjustEvent(new AdjustCustomEventParams(AnalyticsEventType.NONE, p));
        }

        /// <summary>
        /// Converter trashes report the event's ToString text. Any other TrashedEvent is treated as
        /// a FoodTrashedEvent and reports the food's English display name.
        /// </summary>
        private void ProcessTrashEvent(TrashedEvent evt)
        {
            if (evt is ConverterInputsTrashedEvent)
            {
                var converterTrashedEvent = evt as ConverterInputsTrashedEvent;
                AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenTrash, "ConverterInputs", null, converterTrashedEvent.ToString());
            }
            else
            {
                var foodTrashedEvent = evt as FoodTrashedEvent;
                AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenTrash, "ConverterInputs", null, foodTrashedEvent.food.displayName_en);
            }
        }

        /// <summary>
        /// The two checks are independent, so one finish event can send both first-time events.
        /// </summary>
        private void ProcessStageFinishedEvent(StageFinishEvent evt)
        {
            if (evt.levelType == LevelConfig.Type.VIP && evt.winState)
            {
                AnalyticsManager.SendFirstTimeEventAdjust(AnalyticsEventType.FlagVipPassed, evt.levelId.ToString());
            }
            // Matches only a win of level id 20057 with a star number of zero.
            if (evt.levelId == 20057 && evt.starNumber == 0 && evt.winState)
            {
                AnalyticsManager.SendFirstTimeEventAdjust(AnalyticsEventType.PvpunLocked);
            }
        }

        /// <summary>
        /// Type is the served recipe's English name. Amount is the sum of the three score parts, so
        /// base 10, premium 5 and tip 3 give "18".
        /// </summary>
        private void ProcessCustomerServicedEvent(CustomerScoreAppliedEvent evt)
        {
            var p = BasicAnalyticsManager.EmptyParams();
            p.Add(AnalyticsManager.Param.type, evt.customer.Order().recipe.displayName_en);
            p.Add(AnalyticsManager.Param.amount, (evt.orderBaseScore + evt.orderPremiumIngredientScore + evt.orderTipScore).ToString());
            SendAdjustEvent(new AdjustCustomEventParams(AnalyticsEventType.KitchenDoneOrder, p));
        }

        /// <summary>
        /// The cheat event writes its own parameters into the empty dictionary.
        /// </summary>
        private void ProcessCheatEvent(CheatEvent evt)
        {
            var p = BasicAnalyticsManager.EmptyParams();
            evt.AddParameters(p);
            SendAdjustEvent(new AdjustCustomEventParams(AnalyticsEventType.Cheat, p));
        }

        /// <summary>
        /// Currency rewards report the currency type and value, and mega ingredient rewards report
        /// the ingredient name and amount. A fallbackable reward recurses into its last applied
        /// reward, and any other type keeps an empty type and amount 1.
        /// </summary>
        private void DetermineReward(DailyReward reward, out string rewardType, out int amount)
        {
            rewardType = string.Empty;
            amount = 1;
            if (reward is CurrencyDailyReward)
            {
                rewardType = reward.As<CurrencyDailyReward>().GetCurrency().type.ToString();
                amount = reward.As<CurrencyDailyReward>().GetCurrency().value;
            }
            else if (reward is MegaIngredientDailyReward)
            {
                rewardType = reward.As<MegaIngredientDailyReward>().GetMegaIngredientReward().displayName_en;
                amount = reward.As<MegaIngredientDailyReward>().GetAmount();
            }
            else if (reward is FallbackableDailyReward)
            {
                DetermineReward(reward.As<FallbackableDailyReward>().LastAppliedReward(), out rewardType, out amount);
            }
        }
        /// <summary>
        /// For each name the asset lists for this event type, the matching callback is stored in
        /// params_, which the caller then reads. With no asset assigned, nothing is added.
        /// </summary>
        protected void AddEventParameters(AnalyticsEventType eventType, Dictionary<string, object> params_)
        {
            if (adjustEventsData != null)
            {
                List<string> parameters = adjustEventsData.GetListOfParameters(eventType);
                foreach (string p in parameters)
                {
                    if (parameterCallbacks.ContainsKey(p))
                    {
                        params_.SetParam(parameterCallbacks[p]);
                    }
                }
            }
        }

        /// <summary>
        /// Collapses the parameters into ten fixed DevToDev fields, several of which join two
        /// values with "=". For example, if the currency1_inv and currency3_inv lookups return 12
        /// and 3, "energy-gem" becomes "12=3".
        /// </summary>
        private Dictionary<string, object> MergeEventParameters(Dictionary<string, object> params_)
        {
            string sep = "=";
            return new Dictionary<string, object>
            {
                { "energy-gem", params_.GetDevtodevParam("currency1_inv") + sep + params_.GetDevtodevParam("currency3_inv") },
                { "gold", params_.GetDevtodevParam("currency2_inv") },
                { "max_stage-max_star",params_.GetDevtodevParam("max_stage") + sep + params_.GetDevtodevParam("max_star") },
                { "player_level", params_.GetDevtodevParam("player_level") },
                { "session_number", params_.GetDevtodevParam("session") },
                { "stage-star",   params_.GetDevtodevParam("cur_stage") + sep + params_.GetDevtodevParam("cur_star") },
                { "type", params_.GetDevtodevParam(AnalyticsManager.Param.type) },
                { "item_amount", params_.GetDevtodevParam(AnalyticsManager.Param.item) + sep + params_.GetDevtodevParam(AnalyticsManager.Param.amount) },
                { "detail_timeInPage", params_.GetDevtodevParam(AnalyticsManager.Param.details) + sep + params_.GetDevtodevParam(AnalyticsManager.Param.timeInPage) },
                { "source-matchId", params_.GetDevtodevParam(AnalyticsManager.Param.source) + sep + params_.GetDevtodevParam("match_id")}
            };
        }

        /// <summary>
        /// Adds the configured parameters to the event's dictionary again and then merges them. The
        /// DevToDev event name is the enum member's name.
        /// </summary>
        private void SendDevtodevEvent(AdjustCustomEventParams adjustCustomEventParams)
        {
            if (adjustCustomEventParams.eventName != AnalyticsEventType.NONE)
            {
                AddEventParameters(adjustCustomEventParams.eventName, adjustCustomEventParams.Params());
                var params_ = MergeEventParameters(adjustCustomEventParams.Params());

                var eventParams = new DevToDev.CustomEventParams();
                foreach (KeyValuePair<string, object> entry in params_)
                {
                    if (entry.Key != "revenue")
                    {
                        eventParams.AddParam(entry.Key, entry.Value.ToString());
                    }
                }
                DevToDev.Analytics.CustomEvent(adjustCustomEventParams.eventName.ToString(), eventParams);
                if (debug)
                {
                    UnityEngine.Debug.Log("DevToDev Sent: " + adjustCustomEventParams.GetAdjustEventName() + "  Parameters are : " + StringFomratParameters(params_));
                }
            }
        }
    }
}
