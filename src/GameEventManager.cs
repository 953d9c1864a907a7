/*
 * Keeps a list of event listeners and dispatches each propagated event to them in registration
 * order. Registering the same listener twice has no extra effect.
 */
using System.Collections.Generic;

public class GameEventManager : EventManager, Service
{
    private List<EventListener> listeners = new List<EventListener>();

    public void Register(EventListener listener)
    {
        if (!listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }

    public void UnRegister(EventListener listener)
    {
        listeners.Remove(listener);
    }

    public void Propagate(GameEvent evt, object sender)
    {
        // Iterating a snapshot lets a listener register or unregister during dispatch without
        // breaking the loop, and such changes apply from the next event.
        List<EventListener> copyListeners = new List<EventListener>(listeners);
        foreach (EventListener listener in copyListeners)
        {
            listener.OnEvent(evt, sender);
        }
    }

    public bool Has(EventListener listener)
    {
        return listeners.Contains(listener);
    }

    public void Clear()
    {
        listeners.Clear();
    }
}
