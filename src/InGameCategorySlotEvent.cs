/// <summary>
/// Game event with no data; only its type tells listeners what happened.
/// </summary>
public class InGameCategorySlotEvent : GameEvent {
    public InGameCategorySlotEvent() { }
}
