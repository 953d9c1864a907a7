/*
 * Loading popup state whose Back override skips the base Back entirely.
 */
using System;
using TelreTro;

public class Popup_Loading : GameState
{
	public Popup_Loading Setup(Action callback)
	{
		return this;
	}

	public override void Back()
	{
		
	}
}
