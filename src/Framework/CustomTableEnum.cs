/// <summary>
/// Kinds of custom table; Default is its only member.
/// </summary>
public enum CustomTableEnum
{
    Default
}
