/// <summary>
/// Five switch values, numbered 0 to 4 in declaration order.
/// </summary>
public enum SwitchType
{
    Home,
    Search,
    Friend,
    Achievement,
    Profile
}
