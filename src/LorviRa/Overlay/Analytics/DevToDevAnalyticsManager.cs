/*
 * Sends DevToDev custom events for audio settings, popup opens and closes, opening settings links,
 * pause menu choices, and daily reward popups and claims. ProcessEvent picks a handler by the
 * event's runtime type. Each handler fills a parameter dictionary with the base class helpers plus
 * its own action and type values. TrackDevToDevEvent then converts that dictionary into DevToDev
 * parameters and sends it under an event name from AnalyticsManager.Event.
 */
using System.Collections.Generic;
using LorviRa.Game.DailyRewardManagement;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Game.Gameplay;
using LorviRa.Game.PowerUp;
using LorviRa.Presentation.DailyRewardPresentation;
using UnityEngine;

namespace LorviRa.Overlay.Analytics
{
	public class DevToDevAnalyticsManager : BasicAnalyticsManager
	{
		/// <summary>
		/// Type checks run from top to bottom and only the first matching branch runs; event types
		/// that are not listed are ignored.
		/// </summary>
		protected override void ProcessEvent(GameEvent evt)
		{
			if(evt is AudioSettingChangedEvent) {
				ProcessAudioSettingEvent(evt as AudioSettingChangedEvent);
			} else if(evt is PopupEvent) {
				ProcessPopupOpenCloseEvent(evt as PopupEvent);
				// Opening a daily reward popup also sends its own event, in addition to the generic
				// open event sent just before it.
				if(evt is PopupOpenEvent && evt.As<PopupEvent>().popupType.Equals(typeof(Popup_DailyReward))) {
					ProcessDailyRewardPopupOpenEvent();
				}
			} else if(evt is OpenUrlSettingsEvent) {
				ProcessOpenUrlSettingsEvent(evt as OpenUrlSettingsEvent);
			} else if(evt is PauseMenuEvent) {
				ProcessPauseMenuEvents(evt as PauseMenuEvent);
			} else if(evt is DailyRewardClaimedEvent) {
				ProcessDailyRewardClaimedEvent(evt as DailyRewardClaimedEvent);
			}
		}

		private void ProcessAudioSettingEvent(AudioSettingChangedEvent evt)
		{
			var parans = BaseParams();
			AddMaxPlayedStage(parans);
			AddXP(parans);
			AddEnergy(parans);
			AddGemGold(parans);
			AddInternetStatus(parans);
			// Any audio event other than SFXSettingsChangedEvent is reported with action "music".
			string action = evt is SFXSettingsChangedEvent ? "SFX" : "music";
			// Type is "off" when the change mutes the channel and "on" otherwise.
			string type = evt.isMuted ? "off" : "on";
			parans.SetParam(AnalyticsManager.Param.action, action).SetParam(AnalyticsManager.Param.type, type);
			TrackDevToDevEvent(AnalyticsManager.Event.setting, parans);
		}

		private void ProcessPopupOpenCloseEvent(PopupEvent evt)
		{
			var parans = BaseParams();
			AddMaxPlayedStage(parans);
			AddXP(parans);
			AddEnergy(parans);
			AddGemGold(parans);
			AddInternetStatus(parans);
			string action = evt is PopupOpenEvent ? "Open" : "Close";
			string type = evt.eventType;
			parans.SetParam(AnalyticsManager.Param.action, action).SetParam(AnalyticsManager.Param.type, type);
			// Only settings and pause popups are mapped to an event name; any other popup keeps
			// this empty name when it is passed to TrackDevToDevEvent.
			string eventName = string.Empty;
			if(evt.popupType.Equals(typeof(Popup_Settings))) {
				eventName = AnalyticsManager.Event.setting;
			} else if(evt.popupType.Equals(typeof(Popup_Pause))) {
				eventName = AnalyticsManager.Event.pause;
			}
			TrackDevToDevEvent(eventName, parans);
		}

		private void ProcessDailyRewardPopupOpenEvent()
		{
			var parans = BaseParams();
			AddStageNumberPlusStars(parans);
			// Indices are read from DailyRewardManager at the moment the popup opens, whereas the
			// claim handler takes them from the event itself.
			var dailyRewardCollectionIndex = ServiceLocator.Find<DailyRewardManager>().CurrentRewardCollectionIndex();
			var drPopupOpenedShownRewardIndex = ServiceLocator.Find<DailyRewardManager>().CurrentRewardIndex();
			// Dictionary.Add throws if the key is already present; the only key set before this
			// one is the stage number.
			parans.Add(AnalyticsManager.Param.dailyRewardFullIndex, Concat(dailyRewardCollectionIndex, drPopupOpenedShownRewardIndex));
			AddEnergy(parans);
			AddGemGold(parans);
			AddAction(parans, "popup");
			AddInternetStatus(parans);
			TrackDevToDevEvent(AnalyticsManager.Event.dailyReward, parans);
		}

		private void ProcessOpenUrlSettingsEvent(OpenUrlSettingsEvent evt)
		{
			var parans = BaseParams();
			AddMaxPlayedStage(parans);
			AddXP(parans);
			AddEnergy(parans);
			AddGemGold(parans);
			AddInternetStatus(parans);
			string action = "web";
			// The literal text "null" is sent as the type, not a missing value.
			string type = "null";
			parans.SetParam(AnalyticsManager.Param.action, action).SetParam(AnalyticsManager.Param.type, type);
			TrackDevToDevEvent(AnalyticsManager.Event.setting, parans);
		}

		private void ProcessPauseMenuEvents(PauseMenuEvent evt)
		{
			var parans = BaseParams();
			// Pause events describe the stage being played, so they use the current level's stage
			// and stars rather than the max played stage, along with time in game and second
			// chance usage.
			AddSecondChanceUsage(parans);
			AddStageStar(parans);
			AddStageNumber(parans);
			AddTimeInGame(parans);
			// Stays empty for any PauseMenuEvent that is not a resume, retry or exit.
			string action = string.Empty;
			if(evt is ResumeGameEvent) {
				action = "Resume";
			} else if(evt is RetryGameEvent) {
				action = "Retry";
			} else if(evt is ExitKitchenEvent) {
				action = "Exit";
			}
			string type = evt.eventType;
			parans.SetParam(AnalyticsManager.Param.action, action).SetParam(AnalyticsManager.Param.type, type);
			TrackDevToDevEvent(AnalyticsManager.Event.pause, parans);
		}

		private void ProcessDailyRewardClaimedEvent(DailyRewardClaimedEvent evt)
		{
			var parans = BaseParams();
			AddStageNumberPlusStars(parans);
			parans.Add(AnalyticsManager.Param.dailyRewardFullIndex, Concat(evt.collectionIndex, evt.rewardIndex));
			AddEnergy(parans);
			AddGemGold(parans);
			AddAction(parans, "claim");
			AddType(parans, DetermineReward(evt.dailyReward));
			AddInternetStatus(parans);
			TrackDevToDevEvent(AnalyticsManager.Event.dailyReward, parans);
		}

		/// <summary>
		/// Formats a reward as "type-amount" through Concat: a currency whose type prints as Gold
		/// with value 50 gives "Gold-50". A fallbackable reward is described by the reward it last
		/// applied. Any other kind keeps an empty type and amount 1.
		/// </summary>
		private string DetermineReward(DailyReward reward)
		{
			string type = string.Empty;
			var amount = 1;
			if(reward is CurrencyDailyReward) {
				type = reward.As<CurrencyDailyReward>().GetCurrency().type.ToString();
				amount = reward.As<CurrencyDailyReward>().GetCurrency().value;
			} else if(reward is MegaIngredientDailyReward) {
				type = reward.As<MegaIngredientDailyReward>().GetMegaIngredientReward().displayName_en;
				amount = reward.As<MegaIngredientDailyReward>().GetAmount();
			} else if(reward is FallbackableDailyReward) {
				return DetermineReward(reward.As<FallbackableDailyReward>().LastAppliedReward());
			}
			return Concat(type, amount);
		}

		/// <summary>
		/// Logs a warning when more than 10 parameters are present but still sends the event; when
		/// debug is set, every event is also logged before it is sent.
		/// </summary>
		private void TrackDevToDevEvent(string eventName, Dictionary<string, object> dict)
		{
			if(dict.Count > 10) {
				Debug.LogWarningFormat(" DevTODev Event {0} has {1} parameters : {2} ",
				                       eventName, dict.Count, StringFomratParameters(dict));
			}
			if(debug) {
				Debug.LogFormat("Sending DevToDev event '{0}': {1}", eventName, StringFomratParameters(dict));
			}
			var devToDevEventParameters = new DevToDev.CustomEventParams();
			foreach(var pair in dict) {
				// int, string, double and long values keep their type; anything else, such as a
				// float or bool, is sent as its ToString text. A null value throws in that last
				// branch, which OnEvent catches and logs, so the event is not sent.
				if(pair.Value is int) {
					devToDevEventParameters.AddParam(pair.Key, (int)pair.Value);
				} else if(pair.Value is string) {
					devToDevEventParameters.AddParam(pair.Key, (string)pair.Value);
				} else if(pair.Value is double) {
					devToDevEventParameters.AddParam(pair.Key, (double)pair.Value);
				} else if(pair.Value is long) {
					devToDevEventParameters.AddParam(pair.Key, (long)pair.Value);
				} else {
					devToDevEventParameters.AddParam(pair.Key, pair.Value.ToString());
				}

			}
			DevToDev.Analytics.CustomEvent(eventName, devToDevEventParameters);
		}
	}
}
