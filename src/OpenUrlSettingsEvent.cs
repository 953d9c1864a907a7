using TelreTro;

/// <summary> Occurs when a URL is opened from the settings </summary>
internal class OpenUrlSettingsEvent : GameEvent
{
    public OpenUrlSettingsEvent()
    {

    }
}
