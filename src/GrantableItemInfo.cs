/*
 * Pairs an inspector-assigned asset with an amount, casting the asset to GrantableType to grant
 * that amount or read how many are owned.
 */
using LorviRa.Game;
using System;
using UnityEngine;

#pragma warning disable CS0618

[Serializable]
public class GrantableItemInfo
{
    [TypeRestrictor(typeof(GrantableType))] public ScriptableObject item;
    public int amount;

    public void Grant(string sinkAndSourceEventType)
    {
        item.As<GrantableType>().Grant(amount, sinkAndSourceEventType);
    }

    public int OwnedAmount()
    {
        return item.As<GrantableType>().OwnedAmount();
    }
}
