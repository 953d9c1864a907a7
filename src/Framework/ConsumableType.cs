/// <summary>
/// Key of the ConsumableInventory; subclasses compare by the config they wrap.
/// </summary>
public abstract class ConsumableType
{
}
