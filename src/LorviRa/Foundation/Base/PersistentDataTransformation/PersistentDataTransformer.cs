namespace LorviRa.Foundation.Base.PersistentDataTransformation
{
    /// <summary>
    /// One step that rewrites saved data into the next save version's form.
    /// </summary>
    public interface PersistentDataTransformer
    {
        void Transform();
    }
}
