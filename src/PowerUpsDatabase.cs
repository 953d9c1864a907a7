/*
 * Service keeping power-up configs by id, filled one at a time or from a Resources folder; its
 * constructor hands it to ConfigurationManager.Configure.
 */
using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base.Configuration;
using UnityEngine;

public class PowerUpsDatabase : Service
{
    private Dictionary<int, PowerUpConfig> powerUps = new Dictionary<int, PowerUpConfig>();

    public PowerUpsDatabase()
    {
        ServiceLocator.Find<ConfigurationManager>().Configure(this);
    }

    public void Add(PowerUpConfig powerUp)
    {
        if (powerUp == null) return;

        // A repeated id keeps the config already stored.
        if (!powerUps.ContainsKey(powerUp.id))
            powerUps.Add(powerUp.id, powerUp);
    }

    public void AddPowerUpsFromResourcesPath(string path)
    {
        if (path.IsNullOrEmpty())
            return;

        var catalog = Resources.LoadAll<PowerUpConfig>(path).ToList();
        foreach (var p in catalog)
        {
            // As in Add, configs whose id is already stored are skipped.
            if (!powerUps.ContainsKey(p.id))
                powerUps.Add(p.id, p);
        }
    }

    public PowerUpConfig GetById(int id)
    {
        if (!powerUps.TryGetValue(id, out var powerUp)) powerUp = null;

        return powerUp;
    }

    public ICollection<PowerUpConfig> GetAll()
    {
        // Returns the dictionary's live value view, which reflects later additions.
        return powerUps.Values;
    }
}
