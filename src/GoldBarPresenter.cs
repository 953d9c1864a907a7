/*
 * Shows the player's coin total, refreshed on enable, on Setup and on every coinChangeEvent
 * subscribed in Start. A click runs the Setup callback if one was given.
 */
using System;
using UnityEngine;
using TelreTro;
using LorviRa;

public class GoldBarPresenter : Base
{
    private Action callbackFunc;

    [SerializeField] private LocalText goldLabel;

    public GoldBarPresenter()
    {

    }

    private void OnEnable()
    {
        UpdateLabel();
    }

    private void Start()
    {
        gameManager.coinChangeEvent.AddListener(UpdateLabel);
    }

    public GoldBarPresenter Setup(Action callback)
    {
        this.callbackFunc = callback;
        UpdateLabel();
        return this;
    }

    public void UpdateLabel()
    {
        // Reads the value from gameManager.player on each call rather than keeping a copy.
        this.goldLabel.SetText(gameManager.player.totalCoins.ToString());
    }

    public void OnClick()
    {
        if (this.callbackFunc != null)
        {
            this.callbackFunc();
        }
    }
}
