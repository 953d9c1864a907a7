/*
 * Shows a combo-number badge for one second: Setup picks the sprite, turns the badge on and starts
 * a coroutine that turns it off again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TelreTro;
using LorviRa;

public class ActiveComboPresenter : Base
{
    public GameObject activeCombo;
    public Image activeComboNumber;
    public List<Sprite> comboNumbers = new List<Sprite>();

    public ActiveComboPresenter()
    {

    }

    public ActiveComboPresenter Setup(int number)
    {       
        // The sprites start at combo 2, so number must be at least 2 and at most
        // comboNumbers.Count + 1; for example, 3 picks index 1.
        activeComboNumber.sprite = comboNumbers[number - 2];
        this.activeCombo.SetActive(true);
        StartCoroutine(ShowCombo());
        return this;
    }

    public IEnumerator ShowCombo()
    {
        yield return new WaitForSeconds(1.0f);
        this.activeCombo.SetActive(false);
    }
}
