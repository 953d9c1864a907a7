/// <summary>
/// Marker for anything the ServiceLocator holds.
/// </summary>
public interface Service
{
}
