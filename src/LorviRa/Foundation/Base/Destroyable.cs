namespace LorviRa.Foundation.Base
{
    /// <summary>
    /// Explicit teardown of a plain object: unregisters it and releases what it holds.
    /// </summary>
    public interface Destroyable
    {
        void Destroy();
    }
}
