/*
 * Animates a UI element's anchored position and local scale toward target values, stepping every
 * gameplay-channel tick of the time manager from Awake until OnDestroy. Each animation runs only
 * while its activate flag is set, adds dt times its own speed times the shared skipSpeed to its
 * timer, and turns itself off once the timer passes its total time.
 */
using LorviRa.Foundation.Base.TimeManagement;
using TelreTro;
using UnityEngine;

public class FoodServceAnimation : Base, Updatable
{
	public bool activateScale;

	public float scaleTimer;

	public float scaleTotalTime;

	public float scaleSpeed;

	public bool activateMove;

	public float moveTimer;

	public float moveTotalTime;

	public float moveSpeed;

	public Vector2 initScale = new Vector2(1f, 1f);

	public Vector2 finalScale = new Vector2(1f, 1f);

	public Vector2 initPosition = new Vector2(1f, 1f);

	public Vector2 finalPoisiotn = new Vector2(1f, 1f);

	public float skipSpeed = 1f;

	private void Awake()
	{
		ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.generalGameplayTimeChannel);
	}

	private void OnDestroy()
	{
		ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
	}

	public void UpdateTime(float dt)
	{
		if (activateMove)
		{
			moveTimer += dt * moveSpeed * skipSpeed;
			// The flag clears on overshoot, but this tick still applies the Lerp, and Vector2.Lerp
			// clamps t to 1, so the element lands exactly on the target; e.g. total 1, timer 1.05,
			// t clamped to 1.
			if (moveTimer > moveTotalTime)
			{
				activateMove = false;
			}
			rectTransform.anchoredPosition = Vector2.Lerp(initPosition, finalPoisiotn, moveTimer / moveTotalTime);
		}

		if (activateScale)
		{
			scaleTimer += dt * scaleSpeed * skipSpeed;
			if (scaleTimer > scaleTotalTime)
			{
				activateScale = false;
			}
			rectTransform.localScale = Vector2.Lerp(initScale, finalScale, scaleTimer / scaleTotalTime);
		}
	}
}
