/*
 * Notification popup that shows a message and, on Back, runs the base Back followed by an optional
 * close callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TelreTro;

public class Popup_Notification : GameState
{
	public LocalText messageLabel;

    /// <summary>
    /// Defaults to an empty action, so Back can invoke it even after the one-argument Setup.
    /// </summary>
    private Action onCloseAction = ()=> {};
	public Popup_Notification Setup(string message)
	{
		messageLabel.SetText(message);
		return this;
	}

	public Popup_Notification Setup(string message, Action onCloseAction)
	{
        messageLabel.SetText(message);
        this.onCloseAction = onCloseAction;
        return this;
    }

    //-----------------------
    // Base
	public override void Back()
	{
		base.Back();
		onCloseAction();
	}
}
