namespace LorviRa.Foundation.Base.Configuration
{
    /// <summary>
    /// Holds one configurer per entity type, keyed by T.
    /// </summary>
    public interface ConfigurationManager : Service
    {
        void Register<T>(Configurer<T> configurer);

        /// <summary>
        /// Returns null when nothing is registered for T.
        /// </summary>
        Configurer<T> FindConfigurer<T>();

        void RemoveConfigurer<T>();

        /// <summary>
        /// Runs the configurer registered for T on the entity; does nothing when there is none.
        /// </summary>
        void Configure<T>(T entity);
    }
}
