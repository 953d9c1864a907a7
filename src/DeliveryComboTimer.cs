/*
 * Tracks a delivery combo on a shrinking timer bar whose window is hotBout seconds, since Update
 * adds Time.deltaTime. The first CheckDeliveryCombo after Setup starts the combo and shows the
 * object. Each later call within the window resets the timer and raises the multiplier. Update
 * shrinks the bar and calls StopDeliveryCombo when the window runs out, which resets the state and
 * hides the object. A new best multiplier is stored in State_InGame.conditionObserver, its event
 * is raised, and the number is flashed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LorviRa;
using TelreTro;

public class DeliveryComboTimer : Base
{
    public Image deliveryComboTimerSlider;
    public Image deliveryComboCounter;
    public GameObject deliveryComboObject;

    public List<Sprite> comboNumbers = new List<Sprite>();

    private float deliveryComboTimer;
    private int deliveryComboHotBout;
    private int deliveryComboMultiplier = 1;
    private bool isDeliveryComboEnabled;
    private bool isDeliveryComboTweakEnabled;

    private float maxDeliveryComboTimerWidth;
    public DeliveryComboTimer()
    {

    }

    public DeliveryComboTimer Setup(int hotBout)
    {
        this.isDeliveryComboTweakEnabled = true;
        this.deliveryComboHotBout        = hotBout;
        // The bar keeps a fixed 45-unit minimum, so only the width above that is scaled; Update
        // adds the 45 back.
        this.maxDeliveryComboTimerWidth = this.deliveryComboTimerSlider.rectTransform.rect.width - 45.0f;
        return this;
    }

    public void CheckDeliveryCombo()
    {
        if (!this.isDeliveryComboTweakEnabled) return;

        if (isDeliveryComboEnabled)
        {
            this.deliveryComboTimer = 0.0f;
            this.deliveryComboTimerSlider.rectTransform.SetAnchordWidth(this.maxDeliveryComboTimerWidth);

            this.deliveryComboMultiplier++;
            // Only a multiplier above the stored best is shown and reported. For example, with a
            // stored best of 3, reaching 4 fires, but reaching 4 again after a reset does not.
            if (this.deliveryComboMultiplier > State_InGame.conditionObserver.maxDeliveryComboMultiplier)
            {
                StartCoroutine(ShowTheNumber());
                State_InGame.conditionObserver.maxDeliveryComboMultiplier = this.deliveryComboMultiplier;
                State_InGame.conditionObserver.deliveryComboEvent.Invoke(State_InGame.conditionObserver.maxDeliveryComboMultiplier);
            }            
        }
        else
        {
            this.deliveryComboTimer = 0.0f;
            this.deliveryComboMultiplier = 1;
            this.isDeliveryComboEnabled = true;
            gameObject.SetActive(true);
        }
    }

    public void StopDeliveryCombo()
    {
        this.isDeliveryComboEnabled = false;
        this.deliveryComboTimer     = 0.0f;
        this.deliveryComboMultiplier = 1;

        this.deliveryComboTimerSlider.rectTransform.SetAnchordWidth(this.maxDeliveryComboTimerWidth);
        
        gameObject.SetActive(false);
    }
    
    public IEnumerator ShowTheNumber()
    {
        // The sprites start at combo 2, and larger values reuse the last sprite; for example,
        // multiplier 9 with 5 sprites uses index 4.
        this.deliveryComboCounter.sprite = this.comboNumbers[Mathf.Min(this.deliveryComboMultiplier - 2, this.comboNumbers.Count - 1)];
        this.deliveryComboObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        this.deliveryComboObject.SetActive(false);
    }
       
    private void Update()
    {
        if (isDeliveryComboEnabled)
        {            
            this.deliveryComboTimer += Time.deltaTime;

            // For example, with hotBout 5, timer 2 and a scaled width of 200, the bar is
            // (3/5)*200+45 = 165 wide.
            this.deliveryComboTimerSlider.rectTransform.SetAnchordWidth((((deliveryComboHotBout - deliveryComboTimer) / deliveryComboHotBout) * maxDeliveryComboTimerWidth) + 45.0f);

            if (this.deliveryComboTimer >= deliveryComboHotBout)
            {
                StopDeliveryCombo();
            }
        }
    }
}
