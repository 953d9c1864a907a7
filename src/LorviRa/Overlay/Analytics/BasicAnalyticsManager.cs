/*
 * Base class for analytics back ends. Init registers the manager with the EventManager, and each
 * event then arrives at OnEvent. OnEvent skips the event when disable is set and otherwise hands
 * it to the subclass's ProcessEvent inside a try/catch. Subclasses build a new parameter
 * dictionary per event with BaseParams and fill it with the Add helpers, which read current
 * player, stage and connection values when they are called.
 */
using System;
using System.Collections.Generic;
using LorviRa.Presentation.DailyRewardPresentation;
using UnityEngine;

namespace LorviRa.Overlay.Analytics
{
	public abstract class BasicAnalyticsManager : Base, EventListener
	{
		/// <summary>
		/// Checked on every event in OnEvent, so setting it drops events while the listener stays
		/// registered.
		/// </summary>
		public bool disable;
		public bool debug;

		/// <summary>
		/// Subclasses put their setup in InternalInit, because Init itself is not virtual.
		/// </summary>
		public void Init()
		{
			ServiceLocator.Find<EventManager>().Register(this);
			InternalInit();
		}

		protected virtual void InternalInit()
		{

		}

		public static Dictionary<string, object> EmptyParams()
		{
			return new Dictionary<string, object>();
		}

		/// <summary>
		/// Any exception from ProcessEvent is logged with the concrete type name and swallowed, so
		/// a failing handler does not propagate back to the code that raised the event.
		/// </summary>
		public void OnEvent(GameEvent evt, object sender)
		{
			if(disable) return;
			try {
				ProcessEvent(evt);
			} catch(Exception e) {
				Debug.LogErrorFormat("There was an error in {0}: {1}", GetType(), e);
			}
		}

		protected abstract void ProcessEvent(GameEvent evt);

		/// <summary>
		/// Renders each pair as ['key':'value'] followed by a space, in dictionary enumeration
		/// order: {stage: 3, type: "on"} gives "['stage':'3'] ['type':'on'] ". It is used in log
		/// messages.
		/// </summary>
		protected string StringFomratParameters(Dictionary<string, object> parameters)
		{
			var sb = new System.Text.StringBuilder();
			foreach(var pair in parameters) {
				sb.Append(string.Format("['{0}':'{1}'] ", pair.Key, pair.Value));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns a new empty dictionary on each call, so one event's parameters never leak into
		/// another's.
		/// </summary>
		protected Dictionary<string, object> BaseParams()
		{
			var dict = EmptyParams();
			return dict;
		}

		/// <summary>
		/// Writes the same stageNumber key as AddStageNumber and AddStageNumberPlusStars, but takes
		/// its value from AnalyticsManager.StageNumber(). Each handler in the subclass uses just
		/// one of these three.
		/// </summary>
		protected void AddMaxPlayedStage(Dictionary<string, object> params_)
		{
			params_.SetParam(AnalyticsManager.Param.stageNumber, AnalyticsManager.StageNumber());
		}

		protected void AddXP(Dictionary<string, object> params_)
		{
			params_.SetParam(AnalyticsManager.Param.xp, AnalyticsManager.XP());
		}

		protected void AddEnergy(Dictionary<string, object> params_)
		{
			params_.SetParam(AnalyticsManager.Param.energy, AnalyticsManager.Energy());
		}

		protected void AddGemGold(Dictionary<string, object> params_)
		{
			params_.SetParam(AnalyticsManager.Param.gold, AnalyticsManager.GoldGem());
		}

		protected void AddInternetStatus(Dictionary<string, object> params_)
		{
			params_.SetParam(AnalyticsManager.Param.internetStatusParam, AnalyticsManager.internetStatus);
		}

		protected void AddSecondChanceUsage(Dictionary<string, object> params_)
		{
			// Reported as the text "Used" or "Not_Used", not as a bool.
			params_.SetParam(AnalyticsManager.Param.secondChance, KitchenManagerUtility.secondChanceUsed ? "Used" : "Not_Used");
		}

		protected void AddStageStar(Dictionary<string, object> params_)
		{
			// Reads from the stage currently held in KitchenManager.level, unlike
			// AddMaxPlayedStage, and sends the number as a string.
			params_.SetParam(AnalyticsManager.Param.star, KitchenManager.level.levelConfig.star.ToString());
		}

		protected void AddStageNumber(Dictionary<string, object> params_)
		{
			params_.SetParam(AnalyticsManager.Param.stageNumber, KitchenManager.level.levelRef.levelIndex.ToString());
		}
		protected void AddStageNumberPlusStars(Dictionary<string, object> params_)
		{
			// The index and star values are joined with + and no separator between them.
			params_.SetParam(AnalyticsManager.Param.stageNumber, 
			                 KitchenManagerUtility.GetMaxPlayedLevelIndexStr() + KitchenManagerUtility.GetMaxPlayedLevelStars());
		}


		protected void AddTimeInGame(Dictionary<string, object> params_)
		{
			params_.SetParam(AnalyticsManager.Param.timeInGame, KitchenManagerUtility.GetTimeInGame());
		}

		protected void AddMatchId (Dictionary<string, object> params_){
			params_.SetParam(AnalyticsManager.Param.matchId, AnalyticsManager.MatchId());
		}

		protected void AddAction(Dictionary<string, object> params_, string action)
		{
			params_.SetParam(AnalyticsManager.Param.action, action);
		}

		protected void AddType(Dictionary<string, object> params_, string type)
		{
			params_.SetParam(AnalyticsManager.Param.type, type);
		}

		/// <summary>
		/// Joins the two values with a hyphen: Concat(4, 2) gives "4-2", and a null argument is
		/// formatted as empty text.
		/// </summary>
		protected string Concat(object o1, object o2)
		{
			return string.Format("{0}-{1}", o1, o2);
		}
	}
}
