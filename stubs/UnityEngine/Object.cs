// Stand-in for Unity's UnityEngine.Object (not Unity's code): the null rule for destroyed objects, Instantiate, Destroy, Find*.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        [NonSerialized] internal int instanceId = --nextInstanceId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyPending;
        [NonSerialized] private string objectName = "";

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.owner, null) ? c.owner.objectName : objectName; }
            set
            {
                if (this is Component c && !ReferenceEquals(c.owner, null))
                    c.owner.objectName = value;
                else
                    objectName = value;
            }
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        internal void NewIdentity()
        {
            instanceId = --nextInstanceId;
            destroyed = false;
            destroyPending = false;
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // Unity: a destroyed object compares equal to null, two distinct objects never equal.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x), yNull = !IsAlive(y);
            if (xNull || yNull)
                return xNull && yNull && (ReferenceEquals(x, null) || ReferenceEquals(y, null) || ReferenceEquals(x, y));
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays);
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Cloner.Instantiate(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj)
        {
            Host.DestroyLater(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            Host.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here a child object marks its whole hierarchy root as kept across loads, while Unity
            // applies DontDestroyOnLoad only to root objects and warns when it is given anything
            // else.
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject root in Host.AllRootObjects())
                foreach (GameObject go in root.SelfAndDescendants())
                {
                    if (!go.activeInHierarchy)
                        continue;
                    if (go is T g)
                        found.Add(g);
                    foreach (Component c in go.components)
                        if (c is T t)
                            found.Add(t);
                }
            return found.ToArray();
        }
    }
}
