/*
 * Runs queued UI steps one at a time. Each step gets ExecuteNextCommand as its finish callback, so
 * the next step starts only when the current one calls it.
 */
using System;
using System.Collections.Generic;

public class ActionQueueManager
{
    private Queue<Command> actions;

    public ActionQueueManager()
    {
        this.actions = new Queue<Command>();
    }

    public void AddUiCommand(Action<Action> action)
    {
        AddUiCommand(action, ExecuteNextCommand);
    }

    private void AddUiCommand(Action<Action> action, Action onFinished)
    {
        this.actions.Enqueue(new UICommand(action, onFinished));
    }

    public void ExecuteQueue(Action onFinishedQueue = null)
    {
        if (onFinishedQueue != null)
        {
            // This last step just runs onFinishedQueue. Because that callback is not
            // ExecuteNextCommand, the chain ends here.
            AddUiCommand((action) => action(), onFinishedQueue);
        }
        ExecuteNextCommand();
    }

    private void ExecuteNextCommand()
    {
        if (actions.Count <= 0)
            return;

        var command = actions.Dequeue();
        command.Execute();
    }

    public void ClearQueue()
    {
        actions.Clear();
    }
}
