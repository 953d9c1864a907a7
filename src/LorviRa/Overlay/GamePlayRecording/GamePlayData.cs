/*
 * Gameplay recording entries, one class per kind of player or game action, each able to render
 * itself as a JSON object. ToJson writes the shared time and type fields and then lets the
 * concrete class add its own fields through FillJson. Most records keep references rather than
 * copied ids, so the ids written are those the referenced objects report when ToJson runs, not
 * when the record was created. Sibling records that add no fields differ only in the type field.
 */
using LorviRa.Game.Gameplay;
using NiceJson;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LorviRa.Overlay.GamePlayRecording
{
    /// <summary>
    /// Base of every record; recordTime stays 0 until SetRecordTime is called, and each subclass
    /// supplies its payload through FillJson.
    /// </summary>
    public abstract class Record
    {
        public float recordTime;
        protected abstract void FillJson(JsonObject jsonObject);

        public void SetRecordTime(float time)
        {
            recordTime = time;
        }

        public JsonNode ToJson()
        {
            var objNode = new JsonObject();
            objNode.Add("time", recordTime);
            // GetType returns the runtime subclass, and its ToString is the namespace-qualified
            // name, e.g. LorviRa.Overlay.GamePlayRecording.TouchRecord, which is what tells
            // otherwise identical records apart.
            objNode.Add("type", GetType().ToString());
            // Runs after time and type are written, so subclass fields come after them in the
            // object.
            FillJson(objNode);
            return objNode;
        }
    }

    #region CustomerRecords
    abstract class CustomerRecord:Record
    {
        Customer customer;

        public CustomerRecord(Customer customer)
        {
            this.customer = customer;
        }

        protected override void FillJson(JsonObject jsonObject)
        {
            // The order is read only when the record is serialized, so the recipe id is that of
            // the customer's order at that moment.
            jsonObject.Add("recipe", customer.Order().recipe.id);
        }
    }

    /// <summary>
    /// Enter, service and miss records share the recipe payload; only their type name distinguishes
    /// them.
    /// </summary>
    class CustomerEnterRecord:CustomerRecord
    {
        public CustomerEnterRecord(Customer customer) : base(customer)
        {
        }
    }

    class CustomerServiceRecord:CustomerRecord
    {
        public CustomerServiceRecord(Customer customer) : base(customer)
        {
        }
    }

    class CustomerMisseRecord:CustomerRecord
    {
        public CustomerMisseRecord(Customer customer) : base(customer)
        {
        }
    }
    #endregion

    #region ConverterRecord
    abstract class ConverterRecord : Record
    {
        ConvertorData converterData;

        public ConverterRecord(ConvertorData converterData)
        {
            this.converterData = converterData;
        }
        protected override void FillJson(JsonObject jsonObject)
        {
            // Reads the convertor's equipped item at serialization time, not when the record was
            // made.
            jsonObject.Add("converter", converterData.CurrentEquipedItemOrDefault().id);
        }
    }

    class ConverterActivationRecord : ConverterRecord
    {
        public ConverterActivationRecord(ConvertorData converterData) : base(converterData)  {   }

    }

    class ConverterInputAddRecord : ConverterRecord
    {
        FoodConfig input;
        public ConverterInputAddRecord(FoodConfig input, ConvertorData converterData) : base(converterData) { this.input = input; }

        protected override void FillJson(JsonObject jsonObject)
        {
            // The base call runs first, so the object carries the convertor id followed by the
            // added food id.
            base.FillJson(jsonObject);
            jsonObject.Add("food", input.id);
        }
    }

    class ConverterOutputRemoveRecord : ConverterRecord
    {
        FoodConfig output;
        public ConverterOutputRemoveRecord(FoodConfig output, ConvertorData converterData) : base(converterData) { this.output = output; }

        protected override void FillJson(JsonObject jsonObject)
        {
            base.FillJson(jsonObject);
            jsonObject.Add("food", output.id);
        }
    }
    #endregion

    #region Ingredient Category

    abstract class IngredientCategoryRecord:Record
    {
        public readonly CategoryConfig category;

       protected IngredientCategoryRecord(CategoryConfig category)
        {
            this.category = category;
        }

        protected override void FillJson(JsonObject jsonObject)
        {
            // A null category is written as -1 rather than skipped, so every category record has a
            // category key.
            if (category != null)
                jsonObject.Add("category", category.id);
            else
                jsonObject.Add("category", -1);
            
        }
    }

    class IngredientCategoryOpenRecord:IngredientCategoryRecord { public IngredientCategoryOpenRecord(CategoryConfig category):base(category){ } }
    class IngredientCategoryCloseRecord : IngredientCategoryRecord { public IngredientCategoryCloseRecord(CategoryConfig category) : base(category) { } }

    #endregion

    #region Food

    abstract class FoodRecord : Record
    {
        FoodConfig food;
        protected FoodRecord(FoodConfig food)
        {
            this.food = food;
        }

        protected override void FillJson(JsonObject jsonObject)
        {
            jsonObject.Add("food", food.id);
        }
    }

    class FoodSelectRecord : FoodRecord { public FoodSelectRecord(FoodConfig food): base(food) { } }
    class FoodDeselectRecord : FoodRecord { public FoodDeselectRecord(FoodConfig food): base(food) { } }

    #endregion

    #region Power Up

    class PowerUpExecutionRecord : Record
    {
        PowerUpConfig powerUpConfig;
        public PowerUpExecutionRecord(PowerUpConfig powerUpConfig) : base()
        {
            this.powerUpConfig = powerUpConfig;
        }

        protected override void FillJson(JsonObject jsonObject)
        {
            jsonObject.Add("powerup", powerUpConfig.id);
        }
    }

    #endregion

    class TrashRecord:Record
    {
        public List<FoodConfig> foods;
        public TrashRecord(List<FoodConfig> foods)
        {
            this.foods = foods;
        }

        protected override void FillJson(JsonObject jsonObject)
        {
            JsonArray foodsArray = new JsonArray();
            // Ids are added in list order; an empty list produces an empty foods array, and since
            // the list is held by reference, later changes to it show up in the output.
            foods.ForEach(f => foodsArray.Add(f.id));
            jsonObject.Add("foods", foodsArray);
        }
    }

    class DeviceBackRecord : Record
    {
        public DeviceBackRecord() : base()
        {

        }

        /// <summary>
        /// Carries no payload; the time and type written by ToJson make up the whole record.
        /// </summary>
        protected override void FillJson(JsonObject jsonObject)
        {

        }
    }

    class TouchRecord : Record
    {
        int index;
        TouchPhase phase;
        Vector2 position;
        public TouchRecord(int index, TouchPhase phase, Vector2 position) : base()
        {
            this.index = index;
            this.phase = phase;
            this.position = position;
        }

        protected override void FillJson(JsonObject jsonObject)
        {
            jsonObject.Add("index", index);
            // The TouchPhase enum is stored as its integer value.
            jsonObject.Add("phase", (int)phase);
            // Position is written as a two-element array, x first and y second.
            var jsonArray = new JsonArray();
            jsonArray.Add(position.x);
            jsonArray.Add(position.y);
            jsonObject.Add("position", jsonArray);
        }
    }
}
