/// <summary>
/// An action with one method, Execute, taking and returning nothing.
/// </summary>
public interface Command
{
    void Execute();
}
