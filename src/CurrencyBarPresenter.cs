/*
 * Shows the player's coin or gem total on a label, as chosen by type, and runs an optional
 * callback on click. Start subscribes to the matching change event on gameManager and OnDestroy
 * removes that same listener. OnEnable and Setup refresh the label at once, so it is current
 * before any event fires.
 */
using System;
using UnityEngine;
using TelreTro;
using LorviRa;

public class CurrencyBarPresenter : Base
{
    [Serializable]
    public enum Type
    {
        Coin,
        Gem
    } 
    /// <summary>
    /// OnDestroy reads this again to pick the event to unsubscribe from, so it must hold the same
    /// value it had at Start.
    /// </summary>
    public CurrencyBarPresenter.Type type;
    public LocalText label;
    public Action callbackFunc;

    public CurrencyBarPresenter()
    {

    }

    private void OnEnable()
    {
        UpdateLabel();
    }

    private void OnDestroy()
    {
        switch (this.type)
        {
            case CurrencyBarPresenter.Type.Coin:
                gameManager.coinChangeEvent.RemoveListener(UpdateCoin);
                break;
            case CurrencyBarPresenter.Type.Gem:
                gameManager.gemChangeEvent.RemoveListener(UpdateGem);
                break;
        }        
    }

    private void Start()
    {
        switch (this.type)
        {
            case CurrencyBarPresenter.Type.Coin:
                gameManager.coinChangeEvent.AddListener(UpdateCoin);
                break;
            case CurrencyBarPresenter.Type.Gem:
                gameManager.gemChangeEvent.AddListener(UpdateGem);
                break;
        }        
    }

    public CurrencyBarPresenter Setup(Action callback)
    {
        this.callbackFunc = callback;
        UpdateLabel();
        return this;
    }

    public void UpdateLabel()
    {
        switch (this.type)
        {
            case CurrencyBarPresenter.Type.Coin:
                UpdateCoin();
                break;
            case CurrencyBarPresenter.Type.Gem:
                UpdateGem();
                break;
        }         
    }

    private void UpdateCoin()
    {
        label.SetText(gameManager.player.totalCoins.ToString());
    }

    private void UpdateGem()
    {
        label.SetText(gameManager.player.totalGems.ToString());
    }

    public void OnClick()
    {
        // The callback is optional; with none set, a click does nothing.
        if (this.callbackFunc != null)
        {
            this.callbackFunc();
        }
    }
}
