namespace LorviRa.Foundation.Base.PersistentDataTransformation
{
    /// <summary>
    /// Runs the transformer groups between the loaded save version and the build's save version.
    /// </summary>
    public interface PersistentDataTransformationManager
    {
        void SetSaveVersions(int loadedSaveVersion, int currentBuildSaveVersion);
        void AddTransfomerGroup(int corespindingSaveVersion, PersistentDataTransformerGroup group);
        void Transfom();
    }
}
