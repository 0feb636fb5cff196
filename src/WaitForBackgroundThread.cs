using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 在 await 時切換到 background thread 繼續執行。
/// </summary>
public class WaitForBackgroundThread
{
    /// <summary>
    /// 回傳在 thread pool 上繼續執行的 awaiter。
    /// </summary>
    public ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter()
    {
        // ConfigureAwait(false) drops the captured context, so code after the await continues off
        // Unity's main thread unless this empty task already finished.
        return Task.Run(() => { }).ConfigureAwait(false).GetAwaiter();
    }
}

/// <summary>
/// 讓 UnityEngine.CustomYieldInstruction 跑到主 thread。
/// </summary>
public class WaitForUpdate : CustomYieldInstruction
{
    /// <summary>
    /// Unity 協程每幀跑一次。
    /// </summary>
    public override bool keepWaiting => false;
}
