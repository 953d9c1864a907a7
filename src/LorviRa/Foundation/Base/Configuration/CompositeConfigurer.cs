/*
 * Combines several configurers for one entity type into a single configurer that applies each of
 * them to the entity in the order they were added. It can also register itself with a
 * configuration manager under that type.
 */
using System.Collections.Generic;

namespace LorviRa.Foundation.Base.Configuration
{
    public class CompositeConfigurer<T> : Configurer<T>
    {
        private List<Configurer<T>> configurers = new List<Configurer<T>>();

        public void AddConfigurer(Configurer<T> configurer)
        {
            configurers.Add(configurer);
        }

        public void Configure(T entity)
        {
            foreach (var configurer in configurers)
            {
                configurer.Configure(entity);
            }
        }

        public void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<T>(this);
        }
    }
}
