/// <summary>
/// Receives a GameEvent through OnEvent, together with the object that sent it.
/// </summary>
public interface EventListener
{
    void OnEvent(GameEvent evt, object sender);
}
