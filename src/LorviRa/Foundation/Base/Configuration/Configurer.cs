namespace LorviRa.Foundation.Base.Configuration
{
    /// <summary>
    /// Untyped base so configurers of different entity types can be held together
    /// (ConfigurerHolder.Configurer() returns it).
    /// </summary>
    public interface Configurer
    {
    }

    /// <summary>
    /// Applies configuration to an entity of type T.
    /// </summary>
    public interface Configurer<T> : Configurer
    {
        void Configure(T entity);
    }
}
