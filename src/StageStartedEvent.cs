
/// <summary>
/// Marks the start of a stage and carries no data.
/// </summary>
public class StageStartedEvent : GameEvent
{
}
