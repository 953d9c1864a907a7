// Stand-in for Unity's UnityEngine.JsonUtility (not Unity's code): Newtonsoft.Json with Unity's field rules (public and [SerializeField]
// fields of serializable types; no properties, dictionaries or object references; absent fields keep their initial values).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None,
            DateParseHandling = DateParseHandling.None
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object result = SerialRules.NewInstance(type);
            JsonConvert.PopulateObject(json, result, settings);
            return result;
        }

        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                foreach (FieldInfo f in SerialRules.UnityFields(type))
                {
                    Type element = SerialRules.ElementType(f.FieldType);
                    // Fields holding a UnityEngine.Object, or a list or array of them, are dropped
                    // from both reading and writing; Unity writes such a reference as an instance
                    // ID.
                    if (typeof(Object).IsAssignableFrom(element ?? f.FieldType))
                        continue;
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.PropertyName = f.Name;
                    p.Readable = true;
                    p.Writable = true;
                    p.Ignored = false;
                    p.ValueProvider = new UnityValueProvider(p.ValueProvider, f.FieldType, element);
                    properties.Add(p);
                }
                return properties;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                else
                    contract.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                contract.CreatorParameters.Clear();
                contract.OverrideCreator = null;
                return contract;
            }
        }

        // Unity writes a null string as "" and a null list or array as []; it reads a JSON null into a string field as "".
        private sealed class UnityValueProvider : IValueProvider
        {
            private readonly IValueProvider inner;
            private readonly Type type;
            private readonly Type element;

            public UnityValueProvider(IValueProvider inner, Type type, Type element)
            {
                this.inner = inner;
                this.type = type;
                this.element = element;
            }

            public object GetValue(object target)
            {
                object value = inner.GetValue(target);
                if (value != null)
                    return value;
                if (type == typeof(string))
                    return "";
                if (element != null)
                    return type.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(type);
                // A null nested object is written as JSON null here; Unity cannot hold null in
                // such a field and writes it with default values.
                return null;
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value == null && type == typeof(string) ? "" : value);
            }
        }
    }
}
