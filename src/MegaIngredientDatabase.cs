/*
 * Service holding mega ingredient configs by id; its constructor hands it to
 * ConfigurationManager.Configure.
 */
using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base.Configuration;
using UnityEngine;

public class MegaIngredientDatabase : Service
{
    private Dictionary<int, MegaIngredientConfig> megaIngredients = new Dictionary<int, MegaIngredientConfig>();

    public MegaIngredientDatabase()
    {
        ServiceLocator.Find<ConfigurationManager>().Configure(this);
    }

    public void Add(MegaIngredientConfig megaIngredient)
    {
        if (megaIngredient == null) return;

        // Null is ignored, and a repeated id keeps the config added first.
        if (!megaIngredients.ContainsKey(megaIngredient.id))
            megaIngredients.Add(megaIngredient.id, megaIngredient);
    }

    public MegaIngredientConfig GetMegaIngredientById(int id)
    {
        // TryGetValue leaves null for an unknown id.
        megaIngredients.TryGetValue(id, out var megaIngredient);

        return megaIngredient;
    }

    public List<MegaIngredientConfig> GetMegaIngredients()
    {
        // Returns a new list, so changes to it don't touch the store.
        return megaIngredients.Values.ToList();
    }
}
