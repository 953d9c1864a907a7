/*
 * Shows a stage's closing condition as an icon and a label: a minutes:seconds countdown for a time
 * condition, or a capped "current/cap" count for an integer condition. Setup stores the condition,
 * reads its cap, picks the sprite whose type string matches the condition's runtime type name,
 * subscribes to its listened variable and draws the starting value. OnDestroy repeats the same
 * type checks on the stored condition to unsubscribe. SetupForStageBeginShow draws the same
 * starting view without subscribing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LorviRa.Game.Gameplay;
using System;
using DalreTor.HexaWord.Utility;

public class InGameConditionPresenter : Base {
	public Image icon;
	public TelreTro.LocalText conditionLabel;

	[Header("Icons Sprites")]
	public List<ClosingConditionSprites> closingConditionIcons;
	/// <summary>
	/// Kept as float so the time handler can subtract from it directly; the integer handler casts
	/// it back for display.
	/// </summary>
	private float cap;
	/// <summary>
	/// The condition last passed to either setup method; OnDestroy reads it to choose which
	/// listener to remove.
	/// </summary>
	private ClosingConditionChecker data;

	/// <summary>
	/// Setup looks up an entry by comparing type with the condition's GetType().ToString(), so the
	/// string must equal that runtime type name.
	/// </summary>
	[System.Serializable]
	public class ClosingConditionSprites {
		[DalreTor.HexaWord.Utility.Type(typeof(ClosingConditionChecker))]
		public string type;
		public Sprite icon;
	}

	public InGameConditionPresenter Setup( ClosingConditionChecker closingCondition ) {
		data = closingCondition;

		// The time check runs first. Any condition that matches neither branch throws.
		if ( closingCondition is TimeClosingConditionChecker ) {
			cap = closingCondition.As<TimeClosingConditionChecker>().GetCap();	
			closingCondition.As<TimeClosingConditionChecker>().VariableToListen().AddListener( OnTimeElapsed );
			icon.sprite = closingConditionIcons.Find( x => x.type == closingCondition.GetType().ToString() ).icon;
			// Drawing with 0 elapsed shows the full cap before any change event arrives.
			OnTimeElapsed( 0 );
		}
		else if ( closingCondition is BasicCappedClosingConditionChecker<int> ) {
			cap = closingCondition.As<BasicCappedClosingConditionChecker<int>>().GetCap();	
			closingCondition.As<BasicCappedClosingConditionChecker<int>>().VariableToListen().AddListener( OnClosingConditionValueChanged );
			icon.sprite = closingConditionIcons.Find( x => x.type == closingCondition.GetType().ToString() ).icon;
			OnClosingConditionValueChanged( 0 );
		}
		else
			throw new Exception( "Closing condition is not a basic capped type " + closingCondition.GetType() );
		return this;
	}
	void OnTimeElapsed ( float amount ) {
		// Clamped at zero, so overrun time never goes negative. For example, cap 90 and amount 25
		// leave 65, shown as 1:05 with zero-padded seconds.
		var timeLeft = cap - amount > 0 ? cap - amount : 0;
		int sec = (int)(timeLeft % 60);

		conditionLabel.SetText( (int)(timeLeft / 60) + ":" + ( sec < 10 ? "0" + sec : sec.ToString() ) );
	}

	void OnClosingConditionValueChanged ( int amount ) {
		// Clamps the shown count at the cap. For example, cap 10 and amount 12 show 10/10.
		conditionLabel.SetText( ( amount < cap ? amount : cap ) + "/" + (int)cap );
	}

	public void OnClick () {
	}

	private void OnDestroy () {
		if ( data is TimeClosingConditionChecker ) {
			data.As<TimeClosingConditionChecker>().VariableToListen().RemoveListener( OnTimeElapsed );
		}
		else if ( data is BasicCappedClosingConditionChecker<int> ) {
			data.As<BasicCappedClosingConditionChecker<int>>().VariableToListen().RemoveListener( OnClosingConditionValueChanged );
		}
	}


	/// <summary>
	/// Uses the same dispatch and initial drawing as Setup, but adds no listener, so the label
	/// stays at its starting value.
	/// </summary>
	public void SetupForStageBeginShow ( ClosingConditionChecker closingCondition ) {
		data = closingCondition;

		if ( closingCondition is TimeClosingConditionChecker ) {
			cap = closingCondition.As<TimeClosingConditionChecker>().GetCap();	
			icon.sprite = closingConditionIcons.Find( x => x.type == closingCondition.GetType().ToString() ).icon;
			OnTimeElapsed( 0 );
		}
		else if ( closingCondition is BasicCappedClosingConditionChecker<int> ) {
			cap = closingCondition.As<BasicCappedClosingConditionChecker<int>>().GetCap();	
			icon.sprite = closingConditionIcons.Find( x => x.type == closingCondition.GetType().ToString() ).icon;
			OnClosingConditionValueChanged( 0 );
		}
		else
			throw new Exception( "Closing condition is not a basic capped type " + closingCondition.GetType() );
	}
}
