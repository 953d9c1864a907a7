/*
 * Event types carrying one isMuted flag: the base audio event stores it, and the Music and SFX
 * subclasses only pass it to the base constructor, adding no state.
 */
using TelreTro;

/// <summary> Occurs when audio settings changed </summary>
internal class AudioSettingChangedEvent : GameEvent
{
    public readonly bool isMuted;

    /// <summary> Constructor assign properties</summary>
    public AudioSettingChangedEvent(bool isMuted)
    {
        this.isMuted = isMuted;
    }
}
internal class MusicSettingChangedEvent : AudioSettingChangedEvent
{
    public MusicSettingChangedEvent(bool isMuted) : base(isMuted)
    {
    }
}
internal class SFXSettingsChangedEvent : AudioSettingChangedEvent
{
    public SFXSettingsChangedEvent(bool isMuted) : base(isMuted)
    {
    }
}
