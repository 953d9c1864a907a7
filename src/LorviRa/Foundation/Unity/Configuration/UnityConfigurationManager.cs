using System;
using System.Collections.Generic;
using LorviRa.Foundation.Base.Configuration;
using UnityEngine;

namespace LorviRa.Foundation.Unity.Configuration
{
    /// <summary>
    /// Configuration manager fed by the configuration assets assigned in the inspector. A later
    /// registration for the same type replaces the earlier one.
    /// </summary>
    public class UnityConfigurationManager : MonoBehaviour, ConfigurationManager
    {
        public List<ScriptableConfiguration> configurations = new List<ScriptableConfiguration>();

        private readonly Dictionary<Type, object> configurers = new Dictionary<Type, object>();

        /// <summary>
        /// Drops what an earlier Init registered, then lets every assigned asset register itself.
        /// Empty slots are skipped.
        /// </summary>
        public void Init()
        {
            configurers.Clear();
            foreach (var configuration in configurations)
            {
                if (configuration != null)
                    configuration.RegisterSelf(this);
            }
        }

        public void Register<T>(Configurer<T> configurer)
        {
            configurers[typeof(T)] = configurer;
        }

        public Configurer<T> FindConfigurer<T>()
        {
            object configurer;
            if (configurers.TryGetValue(typeof(T), out configurer))
                return (Configurer<T>)configurer;
            return null;
        }

        public void RemoveConfigurer<T>()
        {
            configurers.Remove(typeof(T));
        }

        public void Configure<T>(T entity)
        {
            var configurer = FindConfigurer<T>();
            if (configurer != null)
                configurer.Configure(entity);
        }
    }
}
