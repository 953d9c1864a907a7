// Stand-in for Unity's Android JNI bridge (not Unity's code): there is no Java side, so an object keeps the type and
// extras it is given, and startActivity prints the activity's intent with them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string name;
        private string type;
        private readonly List<string> extras = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            name = className + (args.Length > 0 ? "(" + string.Join(", ", args) + ")" : "");
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
                Debug.Log("[Android stand-in] startActivity: " + args[0]);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (methodName == "setType")
                type = (string)args[0];
            else if (methodName.StartsWith("put"))
                extras.Add(args[0] + "=" + args[1]);
            return Blank<ReturnType>(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Blank<ReturnType>(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Blank<FieldType>(fieldName, new object[0]);
        }

        // Java objects come back as inert objects named by the call; a string field reads as its own name.
        private static T Blank<T>(string name, object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(name, args);
            if (typeof(T) == typeof(string))
                return (T)(object)name;
            return default;
        }

        public override string ToString()
        {
            return name + (type == null ? "" : " type=" + type) + (extras.Count == 0 ? "" : " extras: " + string.Join(", ", extras));
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
