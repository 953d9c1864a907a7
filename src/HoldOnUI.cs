/*
 * Detects a press held for holdingTime seconds. Pointer down starts a coroutine that adds each
 * frame's time to timer and sets isActive once timer reaches holdingTime. Lifting the pointer or
 * dragging zeroes both values and stops the coroutine.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using TelreTro;

public class HoldOnUI : Base, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	[Space(30)]	
	public bool isActive = false;
	public float timer = 0f;
	public float holdingTime = 1.75f;
	
	public void OnPointerDown(PointerEventData eventData)
	{
		StartCoroutine(HoldTimeCounter());
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		ResetData();
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		ResetData();
	}
	
	IEnumerator HoldTimeCounter()
	{
		isActive = false;
		timer = 0f;
		
		while(true)
		{
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			
			if(timer >= holdingTime)
			{
				isActive = true;
				break;
			}
		}
	}

	void ResetData()
	{
		isActive = false;
		timer = 0f;
		StopAllCoroutines();
	}
}
