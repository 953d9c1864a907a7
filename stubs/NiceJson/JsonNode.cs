// Stand-in for the NiceJson library (not its code; written from the game's calls): a JSON tree that hands parsing and writing on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NiceJson
{
    public abstract class JsonNode
    {
        public virtual JsonNode this[string key]
        {
            get { throw new InvalidOperationException("This JSON node is not an object: " + ToJsonString()); }
        }

        public virtual JsonNode this[int index]
        {
            get { throw new InvalidOperationException("This JSON node is not an array: " + ToJsonString()); }
        }

        public virtual bool ContainsKey(string key)
        {
            return false;
        }

        public string ToJsonString()
        {
            return ToToken().ToString(Formatting.None);
        }

        public override string ToString()
        {
            return ToJsonString();
        }

        internal abstract JToken ToToken();

        internal static JToken ToToken(JsonNode node)
        {
            return node == null ? JValue.CreateNull() : node.ToToken();
        }

        public static JsonNode ParseJsonString(string jsonString)
        {
            using (var reader = new JsonTextReader(new StringReader(jsonString)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                JToken token = JToken.ReadFrom(reader);
                while (reader.Read())
                {
                    if (reader.TokenType != JsonToken.Comment)
                        throw new JsonReaderException("Unexpected text after the JSON value.");
                }
                return FromToken(token);
            }
        }

        private static JsonNode FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JsonObject();
                    foreach (JProperty property in ((JObject)token).Properties())
                        obj.Add(property.Name, FromToken(property.Value));
                    return obj;
                case JTokenType.Array:
                    var array = new JsonArray();
                    foreach (JToken item in (JArray)token)
                        array.Add(FromToken(item));
                    return array;
                case JTokenType.Integer:
                    object number = ((JValue)token).Value;
                    return new JsonBasic(number is long ? number : Convert.ToDouble(number, CultureInfo.InvariantCulture));
                case JTokenType.Float:
                case JTokenType.Boolean:
                case JTokenType.Null:
                    return new JsonBasic(((JValue)token).Value);
                default:
                    return new JsonBasic(token.ToObject<string>());
            }
        }

        public static implicit operator JsonNode(string value)
        {
            return new JsonBasic(value);
        }

        public static implicit operator JsonNode(int value)
        {
            return new JsonBasic(value);
        }

        public static implicit operator JsonNode(long value)
        {
            return new JsonBasic(value);
        }

        public static implicit operator JsonNode(float value)
        {
            return new JsonBasic(value);
        }

        public static implicit operator JsonNode(double value)
        {
            return new JsonBasic(value);
        }

        public static implicit operator JsonNode(bool value)
        {
            return new JsonBasic(value);
        }

        public static implicit operator string(JsonNode node)
        {
            return node == null || node is JsonBasic basic && basic.value == null ? null : node.ToString();
        }

        public static implicit operator int(JsonNode node)
        {
            return Convert.ToInt32(Basic(node), CultureInfo.InvariantCulture);
        }

        public static implicit operator long(JsonNode node)
        {
            return Convert.ToInt64(Basic(node), CultureInfo.InvariantCulture);
        }

        public static implicit operator float(JsonNode node)
        {
            return Convert.ToSingle(Basic(node), CultureInfo.InvariantCulture);
        }

        public static implicit operator double(JsonNode node)
        {
            return Convert.ToDouble(Basic(node), CultureInfo.InvariantCulture);
        }

        public static implicit operator bool(JsonNode node)
        {
            return Convert.ToBoolean(Basic(node), CultureInfo.InvariantCulture);
        }

        private static object Basic(JsonNode node)
        {
            if (node is JsonBasic basic && basic.value != null)
                return basic.value;
            throw new InvalidCastException("This JSON node holds no number, text or boolean: " + (node == null ? "null" : node.ToJsonString()));
        }
    }

    /// <summary>A string, number, boolean or null.</summary>
    public class JsonBasic : JsonNode
    {
        internal readonly object value;

        internal JsonBasic(object value)
        {
            this.value = value;
        }

        internal override JToken ToToken()
        {
            return value == null ? JValue.CreateNull() : new JValue(value);
        }

        /// <summary>The value as plain text: a string without quotes, a number or boolean as in JSON.</summary>
        public override string ToString()
        {
            return value as string ?? ToJsonString();
        }
    }

    /// <summary>An object whose members keep the order they were added in.</summary>
    public class JsonObject : JsonNode, IEnumerable<KeyValuePair<string, JsonNode>>
    {
        private readonly List<string> keys = new List<string>();
        private readonly Dictionary<string, JsonNode> members = new Dictionary<string, JsonNode>();

        public override JsonNode this[string key]
        {
            get { return members[key]; }
        }

        public IEnumerable<string> Keys
        {
            get { return keys.AsReadOnly(); }
        }

        public void Add(string key, JsonNode value)
        {
            if (!members.ContainsKey(key))
                keys.Add(key);
            members[key] = value;
        }

        public override bool ContainsKey(string key)
        {
            return members.ContainsKey(key);
        }

        public IEnumerator<KeyValuePair<string, JsonNode>> GetEnumerator()
        {
            foreach (string key in keys)
                yield return new KeyValuePair<string, JsonNode>(key, members[key]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override JToken ToToken()
        {
            var obj = new JObject();
            foreach (string key in keys)
                obj.Add(key, ToToken(members[key]));
            return obj;
        }
    }

    public class JsonArray : JsonNode, IEnumerable<JsonNode>
    {
        private readonly List<JsonNode> items = new List<JsonNode>();

        public override JsonNode this[int index]
        {
            get { return items[index]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(JsonNode value)
        {
            items.Add(value);
        }

        public IEnumerator<JsonNode> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override JToken ToToken()
        {
            var array = new JArray();
            foreach (JsonNode item in items)
                array.Add(ToToken(item));
            return array;
        }
    }
}
