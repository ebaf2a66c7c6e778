/*
 * Helpers for waiting and retrying. DelayAndCancel waits up to msec milliseconds but ends early
 * once the token is cancelled. Try calls an action repeatedly until it completes without throwing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JalvoZo.Base.Extensions;

public static class DelayAndRetries
{
    /// <summary>
    ///     CancellationToken 中取消 Delay 任务 (即验证是否取消了当前任务)
    /// </summary>
    /// <param name="msec">延迟时间多少毫秒</param>
    /// <param name="token">取消任务标记</param>
    /// <returns></returns>
    public static async Task DelayAndCancel(int msec, CancellationToken token)
    {
        var delayTask = Task.Delay(msec);
        try
        {
            // WhenAny finishes when either the delay elapses or the token is cancelled, whichever
            // comes first.
            await Task.WhenAny(delayTask, Task.Delay(Timeout.Infinite, token));
        }
        catch (OperationCanceledException)
        {
            if (!delayTask.IsCompleted)
            {
                throw;
            }
        }
    }

    /// <summary>
    ///     重试框架 进行模拟 默认的尝试为1000次
    /// </summary>
    /// <param name="function"></param>
    /// <param name="retries"></param>
    public static void Try(Action function, int retries = 1000)
    {
        var attempts = 0;
        while (true)
        {
            try
            {
                function();
                break;
            }
            catch
            {
                // The call runs at most retries + 1 times, with no pause between attempts. With
                // retries 0 the first exception is rethrown, and with the default 1000 the 1001st
                // failure is.
                if (++attempts > retries)
                {
                    throw;
                }
            }
        }
    }
}
