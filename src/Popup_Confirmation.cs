/*
 * Yes/no popup that shows a message and, after closing itself, reports the answer to the callback
 * given in Setup.
 */
using UnityEngine;
using System;
using TelreTro;
using LorviRa;

public class Popup_Confirmation : GameState
{
	public LocalText text;

	Action<bool> callbackFunc;

	public Popup_Confirmation Setup (string message, Action<bool> callback)
	{
		callbackFunc = callback;
		text.SetText (message);

		return this;
	}

	public void OnClick ( int res ) {
		base.Back ();
		// Any res other than 1 counts as a no.
		if ( res == 1 )
			callbackFunc.Invoke ( true );
		else
			callbackFunc.Invoke ( false );
	}

	/// <summary>
	/// Closing with back also answers false, so the caller still gets a reply.
	/// </summary>
	public override void Back () {
		base.Back ();
		callbackFunc.Invoke ( false );
		AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.AppClose, "back");
	}

}
