/*
 * Final result popup state. OnLink opens an external survey page. Back runs the base handling
 * first, then reports the level's coin reward and power-up use to analytics, saves the profile,
 * closes the popup and returns to the map.
 */
using UnityEngine;
using TelreTro;


using LorviRa.Presentation;
using LorviRa;

public class Popup_Final : GameState
{
	public void OnLink()
	{
		UnityEngine.Application.OpenURL("https://survey.example/final-form");
	}

	public override void Back()
	{
		base.Back();

		AnalyticsManager.SendResultEventAdjust(LorviRa.AnalyticsEventType.ResultClose,
			KitchenManager.level.levelConfig.reward.coinReward.ToString(),
			KitchenManagerUtility.powerUpUsed ? "powerUp_Used" : "No_PowerUP");

		Base.gameManager.SaveProfile();
		AnalyticsManager.SendUserSnapshotEvent();
		AnalyticsManager.SendAdEventAdjust(LorviRa.AnalyticsEventType.AdPopupClose, "time", "null");

		Base.gameManager.ClosePopup(true);
		ServiceLocator.Find<GameStateTransitionManager>().GoToMap(true);
	} // end Back
} // end Popup_Final
