/*
 * A Command whose action receives the onFinished callback, so the action itself decides when to
 * signal completion.
 */
using System;

public class UICommand : Command
{
    private readonly Action<Action> command;
    private readonly Action onFinished;


    public UICommand(Action<Action> command, Action onFinished)
    {
        this.command = command;
        this.onFinished = onFinished;
    }

    public void Execute()
    {
        command(onFinished);
    }
}
