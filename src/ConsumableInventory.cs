/*
 * Keeps a count per consumable kind (premium ingredient, mega ingredient, power-up), keyed by the
 * kind's own Equals and GetHashCode. Add and Consume change the counts, and both report premium
 * and mega ingredient changes to analytics. Power-up changes are not reported. Has, GetStockNumber
 * and the raw dictionary let other code read the stock.
 */
using System.Collections.Generic;
using LorviRa;
using Network;
using TelreTro;
using UnityEngine;

public class ConsumableInventory : Service
{
    private Dictionary<ConsumableType, int> consumableInventory = new Dictionary<ConsumableType, int>();

    public void Add(ConsumableType consumableType, int number = 1, string sinkAndSourceEventType = null)
    {
        // Adds onto an existing count or creates the entry. The number is not checked, so a
        // negative value lowers the stock.
        if (consumableInventory.ContainsKey(consumableType))
        {
            consumableInventory[consumableType] += number;
        }
        else
        {
            consumableInventory.Add(consumableType, number);
        }

        // The analytics event gets the signed change, the source tag (which may be null) and the
        // kind's ToString text.
        if (consumableType is ConsumableMegaIngredient)
        {
            AnalyticsManager.SendSinkResourceEventAdjust("mega_ingredient",sinkAndSourceEventType,number.ToString(),consumableType.ToString());
        }
        else if (consumableType is ConsumablePremiumIngredient) 
        {
            AnalyticsManager.SendSinkResourceEventAdjust("premium_ingredient",sinkAndSourceEventType,number.ToString(),consumableType.ToString());
        }
    }

    public void Consume(ConsumableType consumableType, int number = 1, string sinkAndSourceEventType = null)
    {
        // Consuming more than is held does nothing: no change and no analytics. For example, with
        // 3 in stock, Consume(x, 5) leaves 3.
        if (Has(consumableType, number))
        {
            // A count that drops to zero stays in the dictionary with the value 0.
            consumableInventory[consumableType] -= number;
            if (consumableType is ConsumableMegaIngredient)
            {
                AnalyticsManager.SendSinkResourceEventAdjust("mega_ingredient",sinkAndSourceEventType,(-number).ToString(),consumableType.ToString());
            }
            else if (consumableType is ConsumablePremiumIngredient) 
            {
                AnalyticsManager.SendSinkResourceEventAdjust("premium_ingredient",sinkAndSourceEventType,(-number).ToString(),consumableType.ToString());
            }
        }
    }

    public bool Has(ConsumableType consumableType, int number = 1)
    {
        // A missing key is false for any number. A held count passes only when it is at least the
        // number asked for.
        return consumableInventory.ContainsKey(consumableType) && (consumableInventory[consumableType] >= number);
    }

    public int GetStockNumber(ConsumableType consumableType)
    {
        var stockNumber = 0;
        // TryGetValue sets the out value to 0 on a miss, so an unknown kind reads as 0.
        consumableInventory.TryGetValue(consumableType, out stockNumber);
        return stockNumber;
    }

    public Dictionary<ConsumableType, int> GetConsumableInventory()
    {
        // Returns the live dictionary, not a copy, so changes the caller makes also change the
        // inventory.
        return consumableInventory;
    }
}
