/*
 * Tracks one timed food order. Start registers it on the secondary time channel, and each tick
 * adds scaled time until the lifetime is used up. It then unregisters and calls the timeout
 * callback, while Deliver calls the delivery callback at most once. SetCallbacks must run before
 * Start or Deliver, since both callbacks are invoked without a null check. Pause and Resume remove
 * the order from the same channel and add it back, and AddPassedTime lets other code move the
 * clock forward or back.
 */
using System;
using LorviRa.Foundation.Base;
using LorviRa.Foundation.Base.TimeManagement;
using UnityEngine;


public class FoodOrder : Updatable, Destroyable
{
    public readonly RecipeConfig recipe;

    private readonly float lifetime;
    private System.Action<FoodOrder> onTimeoutAction;
    private System.Action<FoodOrder> onDeliverAction;

    private float passedTime;
    private bool isDelivered;
    private bool isAlive;
    private int bonusGold = 0;
    /// <summary>
    /// Multiplier applied to each tick's dt; 1 unless a customer behavior sets it.
    /// </summary>
    private float passageRate = 1;

    public FoodOrder(RecipeConfig recipe, float lifeTime)
    {
        this.recipe = recipe;
        this.lifetime = lifeTime;
        this.passedTime = 0;
    }

    public void SetTimePassageRate(float rate)
    {
        passageRate = rate;
    }

    public void Pause()
    {
        ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
    }

    public void Resume()
    {
        ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.secondaryTimeChannel);
    }

    public void SetCallbacks(Action<FoodOrder> onDeliverAction, Action<FoodOrder> onTimeoutAction)
    {
        this.onTimeoutAction = onTimeoutAction;
        this.onDeliverAction = onDeliverAction;
    }

    public void AddPassedTime(float time)
    {
        // Clamps to 0..lifetime, so a negative value rewinds the order, at most back to a fresh
        // one. Reaching the lifetime here fires no timeout; that happens on the next UpdateTime
        // tick.
        passedTime = Mathf.Clamp(passedTime + time, 0, lifetime);
    }

    public void Start()
    {
        passedTime = 0;
        isAlive = true;
        ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.secondaryTimeChannel);
    }

    public void UpdateTime(float dt)
    {
        // With a rate of 2, a 0.5 s tick uses 1 s of the order. passedTime isn't clamped here, so
        // RemaingTime can drop slightly below zero after the final tick.
        passedTime += dt * passageRate;
        if (passedTime >= lifetime)
        {
            // Unregisters before calling back so the order gets no more ticks and the timeout
            // fires once.
            ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
            onTimeoutAction(this);
        }
    }

    public int BasePrice()
    {
        return recipe.food.basePrice + bonusGold;
    }

    public float RemaingTime()
    {
        return lifetime - passedTime;
    }

    public void Deliver()
    {
        // Ignores delivery before Start, after Destroy, or a second time.
        if (isDelivered || !isAlive)
        {
            return;
        }

        isDelivered = true;
        onDeliverAction(this);
        ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
    }

    public float LifeTime()
    {
        return lifetime;
    }

    public bool IsAlive()
    {
        return isAlive;
    }

    public void Destroy()
    {
        isAlive = false;
        ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
    }

    public void SetBonusGold(int bonusGold)
    {
        this.bonusGold = bonusGold;
    }

    public float TimePassageRate()
    {
        return passageRate;
    }
}
