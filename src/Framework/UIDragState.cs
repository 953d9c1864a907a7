/// <summary>
/// Three drag states, numbered 0 to 2 in declaration order.
/// </summary>
public enum UIDragState
{
    Normal,
    Dragging,
    Drop
}
