/*
 * A Command that runs a stored action directly, with no finish callback.
 */
using System;

public class GenericCommand : Command
{
    private readonly Action command;

    public GenericCommand(Action command)
    {
        this.command = command;
    }

    public void Execute()
    {
        command();
    }
}
