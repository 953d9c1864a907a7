using System;
using System.Collections.Generic;

namespace LorviRa.Foundation.Base.Configuration
{
    /// <summary>
    /// Configuration built at run time (the remote balance): the queued actions run on each
    /// configured entity in the order added.
    /// </summary>
    public class DynamicConfigurer<T> : Configurer<T>
    {
        private readonly List<Action<T>> configActions = new List<Action<T>>();

        public void AddConfigAction(Action<T> configAction)
        {
            configActions.Add(configAction);
        }

        public void Configure(T entity)
        {
            foreach (var configAction in configActions)
            {
                configAction.Invoke(entity);
            }
        }
    }
}
