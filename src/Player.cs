/*
 * Serializable player profile state: name, progression counters, currencies, energy and lists of
 * region, mega-ingredient and convertor progress. Each counter property passes a key, the old
 * value and the new one to the AntiCheatData instance before storing the new value; the coin and
 * gem Set methods do the same after sending an analytics event. The CopyFrom overloads fill the
 * object from saved profiles, with each newer profile version first running the older overload and
 * then adding its own data.
 */
using System.Collections.Generic;
using LorviRa;
using LorviRa.AntiCheat;
using LorviRa.Data;

[System.Serializable]
public class Player
{
    
    
    public string name = "Player_Default";
    int _level = 1;
    int _totalXp;
    int _totalCoins;
    int _totalGems;
    int _energy = 10;
    public string lastEnergyTime = "0";
    public List<RegionData> regions = new List<RegionData>();
    public List<MegaIngredientData> megaIngredients = new List<MegaIngredientData>();
    public List<ConvertorData> currentConvertors = new List<ConvertorData>();
    public List<ConvertorItemConfig> ownedConvertorItems = new List<ConvertorItemConfig>();

    /// <summary>
    /// Receives every counter change made through the properties and Set methods; writes straight
    /// to the backing fields bypass it.
    /// </summary>
    AntiCheatData antiCheatData = new AntiCheatData();

    #region [AntiCheatData]
    public int level
    {
        get { return _level; }
        set
        {
            // SetData is called before the field changes, so it still gets the old value, e.g.
            // raising level 3 to 4 passes 3 and 4.
            this.antiCheatData.SetData("LEVEL", this._level, value);
            this._level = value;
        }
    }

    public int totalXp
    {
        get { return _totalXp; }
        set
        {
            this.antiCheatData.SetData("XP", this._totalXp, value);
            this._totalXp = value;
        }
    }

    public int totalCoins
    {
        get { return _totalCoins; }
        // Private setter: outside code changes coins through SetTotalCoin, which also reports the
        // change to analytics.
        private set
        {
            this.antiCheatData.SetData("COIN", this._totalCoins, value);
            this._totalCoins = value;
        }
    }

    public int totalGems
    {
        get { return _totalGems; }
        private set
        {
            this.antiCheatData.SetData("GEM", this._totalGems, value);
            this._totalGems = value;
        }
    }

    public int energy
    {
        get
        {
            return _energy;
        }

        set
        {
            this.antiCheatData.SetData("ENERGY", this._energy, value);
            this._energy = value;
        }
    }

    /// <summary>
    /// Assigns through the property setters, so every loaded counter is also reported to the
    /// anti-cheat data, with the current field values as the old ones.
    /// </summary>
    public Player CopyFrom(Profile.ProfileVer1 profile)
    {
        name = profile.name;
        level = profile.level;
        totalXp = profile.totalXp;
        totalCoins = profile.totalCoin;
        totalGems = profile.totalGem;
        energy = profile.energy;
        lastEnergyTime = profile.lastEnergyRegenerateTime;

        // Progress entries whose id has no matching region config are dropped; the lists are
        // appended to without being cleared.
        foreach (var regionProgress in profile.regionProgressDatas)
        {
	        var regionConfig = Base.gameManager.regions.Find(x => x.id == regionProgress.id);
	        if (regionConfig != null)
	        {
		        RegionData regionData = new RegionData(regionConfig);
		        regionData.CopyFrom(regionProgress);
		        regions.Add(regionData);
	        }
        }
        
        var megaIngredientsConfig = ServiceLocator.Find<MegaIngredientDatabase>().GetMegaIngredients();
        // Mega-ingredient progress is matched against the database list the same way, and unknown
        // ids are dropped.
        foreach (var megaIngredientProgress in profile.megaIngredientsProgressDatas)
        {
	        var megaIngredientConfig = megaIngredientsConfig.Find(x => x.id == megaIngredientProgress.id);
	        if(megaIngredientConfig != null)
	        {
		        var megaIngredientdata = new MegaIngredientData(megaIngredientConfig);
		        megaIngredientdata.CopyFrom(megaIngredientProgress);
		        megaIngredients.Add(megaIngredientdata);
	        }
        }
        
		return this;
    }

    public Player CopyFrom(Profile.ProfileVer2 profile)
    {
	    // The cast selects the ProfileVer1 overload; without it this call would resolve to itself
	    // and recurse without end.
	    CopyFrom(profile as Profile.ProfileVer1);

	    foreach (var convertorProdgress in profile.currentConvertors)
	    {
		    ConvertorConfig convertorConfig = Base.gameManager.inventoryModel.convertorConfigs.Find(x => x.id == convertorProdgress.id);
		    if (convertorConfig != null)
		    {
				ConvertorItemConfig convertorItemConfig = Base.gameManager.inventoryModel.FindConvertorItem(convertorProdgress.itemId);
			    ConvertorData convertorData = new ConvertorData(convertorConfig, convertorItemConfig, -1);
			    convertorData.CopyFrom(convertorProdgress);
				currentConvertors.Add(convertorData);
			}
	    }

	    // Owned item ids are resolved against the special item configs; ids with no match are
	    // skipped.
	    foreach (var convertorItemId in profile.ownedConvertorItems)
	    {
		    var myItem = Base.gameManager.inventoryModel.specialItemConfigs.Find(x => x.id == convertorItemId);
		    if (myItem != null)
				ownedConvertorItems.Add(myItem);
	    }
	    return this;
    }

    public Player CopyFrom(Profile.ProfileVer3 profile)
    {
        // Nothing specific to ProfileVer3 is read, so it loads exactly like a ProfileVer2.
        CopyFrom(profile as Profile.ProfileVer2);
        return this;
    }

    public void SetTotalCoin(int totalCoinValue, string sinkAndSourceEventType)
    {
        // The analytics amount is the signed change, computed before the field is overwritten,
        // e.g. setting 150 coins to 120 sends "-30".
        AnalyticsManager.SendSinkResourceEventAdjust("gold", sinkAndSourceEventType, (totalCoinValue - this._totalCoins).ToString());

        this.antiCheatData.SetData("COIN", this._totalCoins, totalCoinValue);
        this._totalCoins = totalCoinValue;
    }

    public void SetTotalGem(int totalGemValue, string sinkAndSourceEventType)
    {
        AnalyticsManager.SendSinkResourceEventAdjust("gem", sinkAndSourceEventType, (totalGemValue - this._totalGems).ToString());


        // Same key and order as the private totalGems setter, repeated here rather than calling
        // it.
        this.antiCheatData.SetData("GEM", this._totalGems, totalGemValue);
        this._totalGems = totalGemValue;
    }
    #endregion
}
