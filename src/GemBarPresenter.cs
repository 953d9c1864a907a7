/*
 * Shows the player's gem total, refreshed on enable, on Setup and on each gemChangeEvent
 * subscribed in Start. A click runs the Setup callback if one was given.
 */
using System;
using UnityEngine;
using TelreTro;
using LorviRa;

public class GemBarPresenter : Base
{
    [SerializeField] private LocalText gemLabel;
    private Action callbackFunc;

    public GemBarPresenter()
    {

    }

    private void OnEnable()
    {
        UpdateLabel();
    }

    private void Start()
    {
        gameManager.gemChangeEvent.AddListener(UpdateLabel);
    }

    public GemBarPresenter Setup(Action callback)
    {
        this.callbackFunc = callback;
        UpdateLabel();
        return this;
    }

    public void UpdateLabel()
    {
        gemLabel.SetText(gameManager.player.totalGems.ToString());
    }


    public void OnClick()
    {
        // With no callback set, a click does nothing.
        if (this.callbackFunc != null)
        {
            this.callbackFunc();
        }
    }
}
