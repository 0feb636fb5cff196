// Replaces AsyncAwaitUtil's AwaitExtensions: WrapErrors for unawaited tasks.
using System;
using System.Threading.Tasks;
using UnityEngine;

public static class AwaitExtensions
{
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
}
