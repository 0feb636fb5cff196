using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 用於 Task 的擴充套件方法。
/// </summary>
public static class TaskExtensions
{
    /// <summary>
    /// 轉成能夠被 UnityEngine.MonoBehaviour.StartCoroutine() 使用的 IEnumerator。
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    public static IEnumerator AsIEnumerator(this Task task)
    {
        // Polls once per frame, so the coroutine never ends if the task never completes; a
        // cancelled task ends without throwing.
        while (!task.IsCompleted)
            yield return null;
        // Rethrows the AggregateException with its original stack trace preserved, so the failure
        // surfaces inside the coroutine.
        if (task.IsFaulted)
            ExceptionDispatchInfo.Capture(task.Exception).Throw();
    }

    /// <summary>
    /// 轉成能夠被 UnityEngine.MonoBehaviour.StartCoroutine() 使用的 IEnumerator。
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    public static IEnumerator<T> AsIEnumerator<T>(this Task<T> task) where T : class
    {
        while (!task.IsCompleted)
            yield return null;

        if (task.IsFaulted)
            ExceptionDispatchInfo.Capture(task.Exception).Throw();

        // The result becomes the last Current value, after the null frame waits.
        yield return task.Result;
    }
}
