namespace LorviRa.Foundation.Base.TimeManagement
{
    /// <summary>
    /// Receives the elapsed time of its channel each frame while registered with the TimeManager.
    /// </summary>
    public interface Updatable
    {
        void UpdateTime(float dt);
    }
}
