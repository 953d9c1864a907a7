namespace LorviRa.Foundation.Base.PersistentData
{
    /// <summary>
    /// Upgrades saved data; it gets the stored save version and decides for itself whether to act.
    /// </summary>
    public interface SaveDataTransformer
    {
        void Transform(int savedVersion);
    }
}
