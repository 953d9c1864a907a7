/*
 * Declares an empty scriptable-object type with no fields or behavior.
 */
using UnityEngine;

namespace LorviRa.Data.Configuration
{
    public class DynamicHintConfig : ScriptableObject {}
}
