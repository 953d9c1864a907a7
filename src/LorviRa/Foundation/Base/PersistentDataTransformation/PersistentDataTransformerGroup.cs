namespace LorviRa.Foundation.Base.PersistentDataTransformation
{
    /// <summary>
    /// The transformers that upgrade data saved by one save version.
    /// </summary>
    public interface PersistentDataTransformerGroup
    {
        void Transform();
    }
}
