// Stand-in for Unity's UnityEngine.GameObject (not Unity's code): active flags, components, messages, hierarchy through Transform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool template;
        [NonSerialized] internal bool dontDestroyOnLoad;
        [NonSerialized] internal int placeholderDepth;
        [NonSerialized] private readonly Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            // Every object gets a RectTransform here; Unity gives a new GameObject a plain
            // Transform.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Host.UpdateRootMembership(this);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted; Unity throws when a tag is set that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                    if (!t.owner.activeFlag)
                        return false;
                return true;
            }
        }

        internal GameObject RootObject => ownTransform.root.owner;

        // Live: in a scene (not an asset template), active in hierarchy, not destroyed; only live objects get messages.
        internal bool IsLive => !destroyed && activeInHierarchy && !RootObject.template;

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            bool wasLive = IsLive;
            activeFlag = value;
            Host.LiveChanged(this, wasLive);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in ownTransform.children.ToArray())
                foreach (GameObject go in child.owner.SelfAndDescendants())
                    yield return go;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return AddComponentInternal(type, true, placeholderDepth);
        }

        internal Component AddComponentInternal(Type type, bool fill, int depth)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                        AddComponentInternal(needed, fill, depth);
            if (typeof(Transform).IsAssignableFrom(type))
                return ownTransform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (fill)
                FieldFiller.Fill(c, this, depth, null);
            if (IsLive)
                Host.AwakeAndEnable(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
                Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.ownTransform.children)
                if (includeInactive || child.owner.activeFlag)
                    Collect(child.owner, includeInactive, found);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.owner.activeInHierarchy)
                    continue;
                T found = t.owner.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            if (!SendTo(methodName))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName)
        {
            bool received = false;
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
                received |= t.owner.SendTo(methodName);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        private bool SendTo(string methodName)
        {
            if (!activeInHierarchy)
                return false;
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = Messages.Find(mb.GetType(), methodName);
                if (m == null)
                    continue;
                received = true;
                Messages.Call(mb, m);
            }
            return received;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.AllRootObjects().SelectMany(r => r.SelfAndDescendants()).Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// Only the plain name is compared; Unity also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Host.AllRootObjects())
                foreach (GameObject go in root.SelfAndDescendants())
                    if (go.name == name && go.activeInHierarchy)
                        return go;
            return null;
        }
    }
}
