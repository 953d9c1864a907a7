using LorviRa.Foundation.Base.Configuration;
using UnityEngine;

namespace LorviRa.Foundation.Unity.Configuration
{
    /// <summary>
    /// A configuration asset. It registers itself, under the entity types it configures, with the
    /// manager that holds it.
    /// </summary>
    public abstract class ScriptableConfiguration : ScriptableObject
    {
        public abstract void RegisterSelf(ConfigurationManager manager);
    }
}
