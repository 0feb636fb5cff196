// Replaces AsyncAwaitUtil's AwaitExtensions: WrapErrors for unawaited tasks and awaiting an AsyncOperation.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

public static class AwaitExtensions
{
    private static readonly List<KeyValuePair<AsyncOperation, TaskCompletionSource<bool>>> pending =
        new List<KeyValuePair<AsyncOperation, TaskCompletionSource<bool>>>();

    static AwaitExtensions()
    {
        Engine.Tick += Poll;
    }

    // Logs the exception of a task that nothing awaits; the log runs on the awaiting context.
    public static async void WrapErrors(this Task task)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // Completes when op.isDone turns true (checked each frame); continuations run on the captured context.
    public static TaskAwaiter GetAwaiter(this AsyncOperation op)
    {
        if (op.isDone)
        {
            return Task.CompletedTask.GetAwaiter();
        }
        TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        lock (pending)
        {
            pending.Add(new KeyValuePair<AsyncOperation, TaskCompletionSource<bool>>(op, tcs));
        }
        return ((Task)tcs.Task).GetAwaiter();
    }

    private static void Poll(float deltaTime)
    {
        List<TaskCompletionSource<bool>> done = new List<TaskCompletionSource<bool>>();
        lock (pending)
        {
            for (int i = 0; i < pending.Count;)
            {
                if (pending[i].Key.isDone)
                {
                    done.Add(pending[i].Value);
                    pending.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
        foreach (TaskCompletionSource<bool> tcs in done)
        {
            tcs.SetResult(true);
        }
    }
}
