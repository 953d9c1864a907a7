/*
 * Saves and restores the consumable inventory in two places. Premium ingredients and power-ups go
 * as a JSON list under one PlayerPrefsEx key. Mega ingredients are read from and written to the
 * player profile's megaIngredients list. Load rebuilds inventory keys by looking ids up in the
 * food, power-up and mega-ingredient databases and adds them through Add, so they emit "Load_Data"
 * analytics. Save splits the dictionary back into the two stores and then saves the profile.
 */
using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base.PersistentData;
using Network;
using TelreTro;
using UnityEngine;

namespace LorviRa.Data.PersistentData
{
    public class ConsumableInventoryPersistentLoader : PersistentDataLoader
    {
        /// <summary>
        /// One stored entry: a short code for the kind ("PI" or "PU"), the config id and the count.
        /// </summary>
        [System.Serializable]
        private class Data
        {
            public string consumableType;
            public int id;
            public int number;
        }

        /// <summary>
        /// A wrapper object, because JsonUtility serializes objects and not bare lists.
        /// </summary>
        [System.Serializable]
        private class DataList
        {
            public List<Data> dataList = new List<Data>();
        }

        private const string key = "ConsumableInventory";
        private ConsumableInventory consumableInventory;

        public ConsumableInventoryPersistentLoader(ConsumableInventory consumableInventory)
        {
            this.consumableInventory = consumableInventory;
        }

        public void Load()
        {
            // The stored string goes straight to JsonUtility. The null and count check below
            // covers the case where nothing usable was stored.
            var dataList = JsonUtility.FromJson<DataList>(PlayerPrefsEx.GetString(key));
            if (dataList != null && dataList.dataList.Count > 0)
            {
                var foodDB = ServiceLocator.Find<FoodsDatabase>();
                var powerUpDB = ServiceLocator.Find<PowerUpsDatabase>();
                foreach (var item in dataList.dataList)
                {
                    // Entries whose id no longer resolves in their database are skipped and lost
                    // at the next Save.
                    if (item.consumableType == "PI")
                    {
                        var foodConfig = foodDB.GetById(item.id);
                        if (foodConfig != null)
                        {
                            consumableInventory.Add(new ConsumablePremiumIngredient(foodConfig), item.number,
                                "Load_Data");
                        }
                    }

                    if (item.consumableType == "PU")
                    {
                        var powerConfig = powerUpDB.GetById(item.id);
                        if (powerConfig != null)
                        {
                            consumableInventory.Add(new ConsumablePowerUP(powerConfig), item.number, "Load_Data");
                        }
                    }
                }
            }

            // Mega ingredients are not in the JSON. Each profile entry with a resolvable config is
            // added with its numberFound.
            var megaIngredientDB = ServiceLocator.Find<MegaIngredientDatabase>();
            // Load adds onto whatever the inventory already holds, since every restore goes
            // through Add.
            foreach (var megaIngredient in Base.gameManager.player.megaIngredients)
            {
                var megaIngredientConfig = megaIngredientDB.GetMegaIngredientById(megaIngredient.megaIngredientRef.id);
                if (megaIngredientConfig != null)
                {
                    consumableInventory.Add(new ConsumableMegaIngredient(megaIngredientConfig),
                        megaIngredient.numberFound, "Load_Data");
                }
            }
        }

        public void Save()
        {
            var consumableInventoryDictionary = consumableInventory.GetConsumableInventory();
            var dataList = new DataList();
            // Iterates a snapshot list of the dictionary entries.
            var dictionaryList = consumableInventoryDictionary.ToList();
            foreach (var itemDictionary in dictionaryList)
            {
                // Mega ingredients go to the profile and everything else to the JSON list. An
                // all-mega inventory therefore writes an empty list, which Load skips.
                if (itemDictionary.Key is ConsumableMegaIngredient)
                {
                    SaveMegaIngredientIntoPlayerProfile(itemDictionary.Key as ConsumableMegaIngredient,
                        itemDictionary.Value);
                }
                else
                {
                    var data = GetDataToSave(itemDictionary.Key, itemDictionary.Value);
                    dataList.dataList.Add(data);
                }
            }

            // The JSON is written before the profile save, so both stores are written by one Save
            // call.
            PlayerPrefsEx.SetString(key, JsonUtility.ToJson(dataList));
            Base.gameManager.profileModel.SaveProfile();
        }

        /// <summary>
        /// Any kind other than premium ingredient or power-up comes back with a null code and zero
        /// id and number. Load ignores such entries because their code matches neither branch.
        /// </summary>
        private Data GetDataToSave(ConsumableType consumableType, int number)
        {
            var data = new Data();
            if (consumableType is ConsumablePremiumIngredient)
            {
                data.consumableType = "PI";
                data.id = (consumableType as ConsumablePremiumIngredient).GetId();
                data.number = number;
            }
            else if (consumableType is ConsumablePowerUP)
            {
                data.consumableType = "PU";
                data.id = (consumableType as ConsumablePowerUP).GetId();
                data.number = number;
            }

            return data;
        }

        private void SaveMegaIngredientIntoPlayerProfile(ConsumableMegaIngredient megaIngredient, int number)
        {
            // Matches on the mega ingredient id. An existing profile entry gets its numberFound
            // overwritten with the inventory count, not added to.
            var foundedItem = Base.gameManager.player.megaIngredients.Find(x => x.megaIngredientRef.id == megaIngredient.GetId());
            if (foundedItem == null)
            {
                // With no profile entry yet, the config is looked up by id and a new
                // MegaIngredientData is appended.
                var megaIngredientConfig =  ServiceLocator.Find<MegaIngredientDatabase>().GetMegaIngredientById(megaIngredient.GetId()); 
                Base.gameManager.player.megaIngredients.Add(new MegaIngredientData(megaIngredientConfig,number));
            }
            else
            {
                foundedItem.numberFound = number;
            }
        }
    }
}
