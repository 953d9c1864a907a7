namespace LorviRa.Foundation.Base.PersistentData
{
    /// <summary>
    /// Runs Load or Save on every registered loader.
    /// </summary>
    public interface PersistentDataManager : Service
    {
        void Save();
        void Load();
        void Register(PersistentDataLoader loader);
        void UnRegister(PersistentDataLoader loader);
        bool Has(PersistentDataLoader loader);
    }
}
