/// <summary>
/// Publish/subscribe bus; GameEventManager is the implementation.
/// </summary>
public interface EventManager : Service
{
    void Register(EventListener listener);

    void UnRegister(EventListener listener);

    void Propagate(GameEvent evt, object sender = null);

    bool Has(EventListener listener);

    void Clear();
}
