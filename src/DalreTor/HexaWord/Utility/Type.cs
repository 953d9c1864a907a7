using UnityEngine;

namespace DalreTor.HexaWord.Utility
{
    /// <summary>
    /// On a string field that stores a type name: the inspector offers the types that derive from
    /// or implement baseType.
    /// </summary>
    public class Type : PropertyAttribute
    {
        public readonly System.Type baseType;

        public Type(System.Type baseType)
        {
            this.baseType = baseType;
        }
    }
}
