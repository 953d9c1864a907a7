using System;
using TelreTro;

/// <summary> Is event of opening popup </summary>
internal class PopupEvent : GameEvent
{
    /// <summary>
    /// eventType is the literal "null" for opens, and "BackPhone" or "Close" for closes.
    /// </summary>
    public readonly Type popupType;
    public readonly string eventType;

    /// <summary> Constructor assigns properties </summary>
    public PopupEvent(Type type, string eventType)
    {
        popupType = type;
        this.eventType = eventType;
    }
}
internal class PopupOpenEvent : PopupEvent
{
    public PopupOpenEvent(Type type) : base(type, "null")
    {
    }
}
/// <summary>
/// isPhysical selects "BackPhone" over "Close", telling a device back press apart from a close
/// button.
/// </summary>
internal class PopupCloseEvent : PopupEvent
{
    /// <summary>
    /// Constructor assigns properties
    /// </summary>
    /// <param name="type">popup Type</param>
    /// <param name="isPhysical">is back phone</param>
    public PopupCloseEvent(Type type, bool isPhysical) : base(type, isPhysical ? "BackPhone" : "Close")
    {
    }
}
