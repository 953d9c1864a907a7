// The Unity stand-in's own helpers (not Unity's code): Unity's serialized-field rules, the deserializer's defaults for unset fields, and Instantiate's clone.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    internal static class SerialRules
    {
        internal static readonly Assembly StubAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> unityFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> cloneFields = new Dictionary<Type, FieldInfo[]>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Fields Unity serializes: public or [SerializeField], not static/const/readonly/[NonSerialized], of a serializable type; base class fields first.</summary>
        internal static FieldInfo[] UnityFields(Type type)
        {
            lock (unityFields)
            {
                if (!unityFields.TryGetValue(type, out FieldInfo[] fields))
                    unityFields[type] = fields = Hierarchy(type).SelectMany(t => t.GetFields(Flags)).Where(IsUnityField).GroupBy(f => f.Name).Select(g => g.Last()).ToArray();
                return fields;
            }
        }

        /// <summary>What Instantiate copies: Unity's fields, plus every non-[NonSerialized] field of the stand-in's own types.</summary>
        internal static FieldInfo[] CloneFields(Type type)
        {
            lock (cloneFields)
            {
                if (!cloneFields.TryGetValue(type, out FieldInfo[] fields))
                    cloneFields[type] = fields = Hierarchy(type).SelectMany(t => t.GetFields(Flags))
                        .Where(f => IsUnityField(f) || (f.DeclaringType.Assembly == StubAssembly && !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized)).ToArray();
                return fields;
            }
        }

        private static IEnumerable<Type> Hierarchy(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            return chain;
        }

        private static bool IsUnityField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized)
                return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            Type element = ElementType(t);
            if (element != null)
                return ElementType(element) == null && IsSerializableType(element);
            return IsPlainSerializable(t);
        }

        internal static bool IsPlainSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
                return false;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System"))
                return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        /// <summary>The element type of a one-dimensional array or List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return t.GetGenericArguments()[0];
            return null;
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    /// <summary>Gives unset serialized fields what Unity's deserializer leaves there (empty lists, new [Serializable] objects, blank placeholders for object references).</summary>
    internal static class FieldFiller
    {
        private const int MaxObjectDepth = 2;
        /// <summary>
        /// Unlike Unity, which keeps nesting a self-referencing [Serializable] class until its
        /// serialization depth limit of ten, filling here stops after seven plain levels or at the
        /// first type already on the current path, leaving that field null.
        /// </summary>
        private const int MaxPlainDepth = 7;

        internal static void Fill(object target, GameObject owner, int objectDepth, ICollection<string> skip)
        {
            Fill(target, owner, objectDepth, 0, new HashSet<Type>(), skip);
        }

        private static void Fill(object target, GameObject owner, int objectDepth, int plainDepth, HashSet<Type> path, ICollection<string> skip)
        {
            foreach (FieldInfo f in SerialRules.UnityFields(target.GetType()))
            {
                bool standInOwn = f.DeclaringType.Assembly == SerialRules.StubAssembly && !f.IsDefined(typeof(SerializeField), false);
                if (standInOwn || (skip != null && skip.Contains(f.Name)))
                    continue;
                Type ft = f.FieldType;
                object value = f.GetValue(target);
                if (ft.IsValueType)
                {
                    if (SerialRules.IsPlainSerializable(ft) && ft.Assembly != SerialRules.StubAssembly && plainDepth < MaxPlainDepth && path.Add(ft))
                    {
                        Fill(value, owner, objectDepth, plainDepth + 1, path, null);
                        f.SetValue(target, value);
                        path.Remove(ft);
                    }
                    continue;
                }
                if (value != null)
                    continue;
                object created = Create(ft, f.Name, owner, objectDepth, plainDepth, path);
                if (created != null)
                    f.SetValue(target, created);
            }
        }

        private static object Create(Type ft, string name, GameObject owner, int objectDepth, int plainDepth, HashSet<Type> path)
        {
            if (ft == typeof(string))
                return "";
            Type element = SerialRules.ElementType(ft);
            if (element != null)
                return ft.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(ft);
            if (typeof(UnityEventBase).IsAssignableFrom(ft))
                return ft.IsAbstract ? null : Activator.CreateInstance(ft, true);
            if (typeof(Object).IsAssignableFrom(ft))
                return objectDepth < MaxObjectDepth ? Placeholder(ft, name, owner, objectDepth) : null;
            if (!SerialRules.IsPlainSerializable(ft) || plainDepth >= MaxPlainDepth || !path.Add(ft))
                return null;
            object instance = SerialRules.NewInstance(ft);
            Fill(instance, owner, objectDepth, plainDepth + 1, path, null);
            path.Remove(ft);
            return instance;
        }

        internal static Object Placeholder(Type ft, string name, GameObject owner, int objectDepth)
        {
            if (ft.IsAbstract && ft != typeof(Object))
                return null;
            if (ft == typeof(GameObject) || ft == typeof(Object))
                return NewChild(name, owner, objectDepth + 1);
            if (typeof(Transform).IsAssignableFrom(ft))
                return NewChild(name, owner, objectDepth + 1).transform;
            if (typeof(Component).IsAssignableFrom(ft))
                return NewChild(name, owner, objectDepth + 1).AddComponentInternal(ft, true, objectDepth + 1);
            // An unassigned asset reference stays null, as Unity leaves it (game logic tests these
            // for null, e.g. the next tutorial or level).
            if (typeof(ScriptableObject).IsAssignableFrom(ft))
                return null;
            // Any other concrete Object type, such as an asset class, gets a bare new instance
            // here, where Unity would leave the reference null.
            return (Object)SerialRules.NewInstance(ft);
        }

        private static GameObject NewChild(string name, GameObject owner, int depth)
        {
            var go = new GameObject(name, true) { placeholderDepth = depth };
            if (owner != null)
            {
                go.transform.SetParent(owner.transform, false);
                go.template = false;
            }
            return go;
        }
    }

    /// <summary>Instantiate: clones a GameObject tree (or a ScriptableObject), copying serialized fields and pointing references inside the tree at the clones.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return CloneTree(go, parent, worldPositionStays);
                case Component c:
                    var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                    CloneTree(c.gameObject, parent, worldPositionStays, map);
                    return (Object)map[c];
                case ScriptableObject so:
                    var copy = (ScriptableObject)SerialRules.NewInstance(so.GetType());
                    CopyFields(so, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                    copy.name = so.name + "(Clone)";
                    Messages.Send(copy, "Awake");
                    Messages.Send(copy, "OnEnable");
                    return copy;
                default:
                    Object clone = original.ShallowCopy();
                    clone.NewIdentity();
                    clone.name = original.name + "(Clone)";
                    return clone;
            }
        }

        private static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays, Dictionary<object, object> map = null)
        {
            map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneObject(original, null, map, pairs);
            // As in Unity, a reference that is null in the original stays null in the clone.
            foreach ((Component from, Component to) in pairs)
                CopyFields(from, to, map, 0);
            root.name = original.name + "(Clone)";
            if (parent == null || worldPositionStays)
            {
                Transform src = original.transform, dst = root.transform;
                dst.localPos = src.position;
                dst.localScl = src.lossyScale;
                dst.localEuler = src.eulerAngles;
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
                root.template = false;
            }
            else
            {
                root.template = false;
                Host.UpdateRootMembership(root);
                Host.LiveChanged(root, false);
            }
            return root;
        }

        private static GameObject CloneObject(GameObject src, GameObject parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, parent == null);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeFlag = src.activeFlag;
            go.placeholderDepth = src.placeholderDepth;
            go.transform.CopyFrom(src.transform);
            if (parent != null)
            {
                go.transform.parentTransform = parent.transform;
                parent.transform.children.Add(go.transform);
                go.template = false;
                // A child is no scene root (the constructor listed it as one before it had a parent).
                Host.UpdateRootMembership(go);
            }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)SerialRules.NewInstance(c.GetType());
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
                CloneObject(child.owner, go, map, pairs);
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerialRules.CloneFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        internal static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case UnityEventBase e:
                    // Runtime listeners are not copied; persistent calls are, aimed at the clones.
                    var copiedEvent = (UnityEventBase)SerialRules.NewInstance(e.GetType());
                    foreach (PersistentCall call in e.persistentCalls)
                        copiedEvent.persistentCalls.Add(new PersistentCall
                        {
                            target = (Object)CopyValue(call.target, map, depth),
                            method = call.method,
                            argument = call.argument,
                            callState = call.callState
                        });
                    return copiedEvent;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum)
                return value;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                    dst.SetValue(CopyValue(src.GetValue(i), map, depth), i);
                return dst;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var dst = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    dst.Add(CopyValue(item, map, depth));
                return dst;
            }
            if (t.IsValueType)
            {
                if (t.Assembly == typeof(object).Assembly || t.Assembly == SerialRules.StubAssembly)
                    return value;
                object boxed = RuntimeHelpers.GetObjectValue(value);
                CopyFields(value, boxed, map, depth + 1);
                return boxed;
            }
            if (depth >= 10 || !SerialRules.IsPlainSerializable(t))
                return value;
            object copy = SerialRules.NewInstance(t);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
