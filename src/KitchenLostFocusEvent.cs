/// <summary>
/// Carries a focus flag that KitchenBlurer reads from focusStatus.
/// </summary>
public class KitchenLostFocusEvent : GameEvent
{
    public readonly bool focusStatus;
    public KitchenLostFocusEvent(bool status)
    {
        focusStatus = status;
    }
}
