namespace LorviRa.Foundation.Base.PersistentData
{
    /// <summary>
    /// Moves one service's state between memory and the persistent store.
    /// </summary>
    public interface PersistentDataLoader
    {
        void Load();
        void Save();
    }
}
