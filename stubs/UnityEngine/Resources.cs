// Stand-in for Unity's UnityEngine.Resources (not Unity's code): assets are JSON files under Host.ResourcesRoot, "<path>.json".
//   ScriptableObject (or other asset): {"$type": "Namespace.TypeName", "field": value, ...}; the type is found by full name, or by a unique short name.
//   Field values follow Unity's rules (public or [SerializeField] fields; nested [Serializable] objects as JSON objects; lists/arrays as JSON arrays;
//   enums as numbers or names; Vector2/Color etc. as {"x":..,"y":..}). Fields left out get empty lists, "" and new [Serializable] objects
//   as Unity's deserializer gives, null for ScriptableObject references as Unity leaves them, and, for component/GameObject/Sprite
//   references, the stand-in's own blank placeholders for art and objects not shipped; an explicit null stays null.
//   A reference to another asset: {"$ref": "Path/Under/Resources"} (loaded through Resources.Load, cached: one instance per path).
//   Prefab (Load of a component or GameObject): {"$prefab": {"name": "..", "active": true, "components": [{"$type": "..", fields...}],
//   "children": [{same shape}]}}. A component entry of type UnityEngine.RectTransform sets the object's own transform. Component entries
//   may also set public properties by name (e.g. "sizeDelta", "text"). A reference inside a prefab to its own objects:
//   {"$local": "child/grandchild", "$component": "TypeName"} ("" is the prefab root; leave out $component for the GameObject).
//   A UnityEvent field may list its inspector-wired (persistent) calls: [{"target": <reference>, "method": "Name", "argument": value}]
//   (argument optional; a one-parameter method without it gets the event's own argument).
//   Prefabs are templates kept out of the scene (never updated, not destroyed by scene loads); the game clones them with Instantiate,
//   which copies references as they are (an explicit null stays null). A component, GameObject or ScriptableObject path with no file gives null,
//   as in Unity; a Sprite path with no file gives the stand-in's blank Sprite (art is not shipped).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        private sealed class PrefabContext
        {
            public GameObject root;
            public readonly List<(GameObject, JObject)> components = new List<(GameObject, JObject)>();
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            path = Normalize(path);
            if (!cache.TryGetValue(path, out Object asset) || asset == null)
                asset = ReadAsset(path, type);
            if (asset == null)
                return null;
            return Pick(asset, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Host.ResourcesRoot, Normalize(path));
            if (!Directory.Exists(dir))
                return new T[0];
            var found = new List<T>();
            foreach (string file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(Host.ResourcesRoot, file).Replace('\\', '/');
                if (Load(rel.Substring(0, rel.Length - ".json".Length), typeof(T)) is T asset)
                    found.Add(asset);
            }
            return found.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest { loaded = Load(path, type) };
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

        private static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        private static Object Pick(Object asset, Type type)
        {
            if (asset == null)
                return null;
            if (type.IsInstanceOfType(asset))
                return asset;
            if (asset is GameObject go)
                return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type);
            return null;
        }

        private static Object ReadAsset(string path, Type type)
        {
            string file = Path.Combine(Host.ResourcesRoot, path + ".json");
            string name = path.Split('/').Last();
            if (!File.Exists(file))
                return BlankSprite(path, name, type);
            JObject json;
            try
            {
                json = JObject.Parse(File.ReadAllText(file));
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: cannot read " + file + ": " + e.Message);
                return null;
            }
            if (json["$prefab"] is JObject prefab)
                return BuildPrefab(path, prefab);
            Type assetType = FindType((string)json["$type"]);
            if (assetType == null || !typeof(Object).IsAssignableFrom(assetType) || typeof(Component).IsAssignableFrom(assetType))
            {
                Debug.LogError("Resources: " + file + " has no usable $type");
                return null;
            }
            var asset = typeof(ScriptableObject).IsAssignableFrom(assetType) ? ScriptableObject.Create(assetType, false) : (Object)SerialRules.NewInstance(assetType);
            asset.name = name;
            cache[path] = asset;
            HashSet<string> set = Populate(asset, json, null);
            FieldFiller.Fill(asset, null, 0, set);
            if (asset is ScriptableObject)
            {
                Messages.Send(asset, "Awake");
                Messages.Send(asset, "OnEnable");
            }
            return asset;
        }

        private static Object BlankSprite(string path, string name, Type type)
        {
            if (type != typeof(Sprite))
                return null;
            var sprite = (Object)SerialRules.NewInstance(type);
            sprite.name = name;
            cache[path] = sprite;
            return sprite;
        }

        private static GameObject BuildPrefab(string path, JObject json)
        {
            var ctx = new PrefabContext();
            ctx.root = BuildObject(json, null, ctx);
            cache[path] = ctx.root;
            var created = new List<(Component, JObject)>();
            foreach ((GameObject go, JObject entry) in ctx.components)
            {
                Type type = FindType((string)entry["$type"]);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogError("Resources: unknown component type '" + entry["$type"] + "' in " + path);
                    continue;
                }
                Component c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type) ?? go.AddComponentInternal(type, false, 0);
                created.Add((c, entry));
            }
            var filled = new Dictionary<Component, HashSet<string>>();
            foreach ((Component c, JObject entry) in created)
                filled[c] = Populate(c, entry, ctx);
            foreach (GameObject go in ctx.root.SelfAndDescendants().ToArray())
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform))
                        FieldFiller.Fill(c, go, go.placeholderDepth, filled.TryGetValue(c, out HashSet<string> set) ? set : null);
            return ctx.root;
        }

        private static GameObject BuildObject(JObject json, GameObject parent, PrefabContext ctx)
        {
            var go = new GameObject((string)json["name"] ?? "GameObject", parent == null);
            go.activeFlag = json["active"] == null || (bool)json["active"];
            if (json["tag"] != null)
                go.tag = (string)json["tag"];
            if (parent != null)
            {
                go.transform.parentTransform = parent.transform;
                parent.transform.children.Add(go.transform);
                go.template = false;
                // A child is no scene root (the constructor listed it as one before it had a parent).
                Host.UpdateRootMembership(go);
            }
            if (json["components"] is JArray comps)
                foreach (JObject entry in comps.OfType<JObject>())
                    ctx.components.Add((go, entry));
            if (json["children"] is JArray children)
                foreach (JObject child in children.OfType<JObject>())
                    BuildObject(child, go, ctx);
            return go;
        }

        /// <summary>Sets the target's serialized fields (and, for components, public properties) from JSON; returns the names set.</summary>
        private static HashSet<string> Populate(object target, JObject json, PrefabContext ctx)
        {
            var set = new HashSet<string>();
            Type type = target.GetType();
            foreach (FieldInfo f in SerialRules.UnityFields(type))
                if (json.TryGetValue(f.Name, out JToken token))
                {
                    f.SetValue(target, Convert(token, f.FieldType, ctx));
                    set.Add(f.Name);
                }
            if (!(target is Component))
                return set;
            foreach (JProperty p in json.Properties())
            {
                if (p.Name.StartsWith("$") || set.Contains(p.Name))
                    continue;
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (prop != null && prop.CanWrite)
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, ctx));
                else
                    Debug.LogWarning("Resources: " + type.Name + " has no field or property '" + p.Name + "'");
            }
            return set;
        }

        private static object Convert(JToken token, Type type, PrefabContext ctx)
        {
            if (token == null || token.Type == JTokenType.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                return ConvertReference(token, type, ctx);
            Type element = SerialRules.ElementType(type);
            if (element != null)
            {
                var items = ((JArray)token).Select(t => Convert(t, element, ctx)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var unityEvent = (UnityEventBase)SerialRules.NewInstance(type);
                if (token is JArray calls)
                    foreach (JObject call in calls.OfType<JObject>())
                        unityEvent.persistentCalls.Add(new PersistentCall
                        {
                            target = ConvertReference(call["target"], typeof(Object), ctx),
                            method = (string)call["method"],
                            argument = (call["argument"] as JValue)?.Value
                        });
                return unityEvent;
            }
            if (token is JObject obj && !type.IsPrimitive && type != typeof(string) && !type.IsEnum)
            {
                object instance = SerialRules.NewInstance(type);
                HashSet<string> set = Populate(instance, obj, ctx);
                if (!type.IsValueType)
                    FieldFiller.Fill(instance, null, 0, set);
                return instance;
            }
            return token.ToObject(type);
        }

        private static Object ConvertReference(JToken token, Type type, PrefabContext ctx)
        {
            var obj = token as JObject;
            if (obj?["$ref"] != null)
                return Pick(Load((string)obj["$ref"], type), type);
            if (obj?["$local"] != null)
            {
                if (ctx == null)
                {
                    Debug.LogError("Resources: $local is only valid inside a prefab");
                    return null;
                }
                GameObject go = ctx.root;
                foreach (string part in ((string)obj["$local"]).Split('/').Where(s => s.Length > 0))
                {
                    Transform child = go.transform.children.FirstOrDefault(c => c.owner.name == part);
                    if (child == null)
                    {
                        Debug.LogError("Resources: no object '" + obj["$local"] + "' in prefab " + ctx.root.name);
                        return null;
                    }
                    go = child.owner;
                }
                if (obj["$component"] != null)
                {
                    Type compType = FindType((string)obj["$component"]);
                    return compType == null ? null : Pick(go.GetComponent(compType), type);
                }
                return Pick(go, type);
            }
            Debug.LogError("Resources: an object reference must be {\"$ref\": ..} or {\"$local\": ..}: " + token.ToString(Newtonsoft.Json.Formatting.None));
            return null;
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            lock (types)
            {
                if (types.TryGetValue(name, out Type found))
                    return found;
                Type[] all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes).ToArray();
                found = all.FirstOrDefault(t => t.FullName == name);
                if (found == null)
                {
                    Type[] matches = all.Where(t => t.Name == name && !IsFrameworkAssembly(t.Assembly)).ToArray();
                    if (matches.Length > 1)
                        matches = matches.Where(t => typeof(Object).IsAssignableFrom(t)).ToArray();
                    found = matches.Length == 1 ? matches[0] : null;
                    if (matches.Length > 1)
                        Debug.LogError("Resources: type name '" + name + "' is ambiguous; use the full name");
                }
                types[name] = found;
                return found;
            }
        }

        private static bool IsFrameworkAssembly(Assembly a)
        {
            string n = a.GetName().Name;
            return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("Newtonsoft");
        }

        private static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
