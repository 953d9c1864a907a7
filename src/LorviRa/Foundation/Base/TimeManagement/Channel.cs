namespace LorviRa.Foundation.Base.TimeManagement
{
    /// <summary>
    /// Identifies a time channel that can be paused on its own. Subclasses define equality, so
    /// two instances naming the same channel are interchangeable.
    /// </summary>
    public abstract class Channel
    {
    }
}
