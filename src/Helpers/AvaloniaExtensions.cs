/*
 * Waits on a task synchronously while a nested dispatcher frame keeps UI-thread work, which the
 * task may need, running.
 */
using Avalonia.Threading;

namespace JalvoZo.Base.Helpers;

public static class AvaloniaExtensions
{
    /// <summary>
    /// 等待dispatch执行完成
    /// </summary>
    public static T WaitOnDispatcherFrame<T>(this System.Threading.Tasks.Task<T> task)
    {
        if (!task.IsCompleted)
        {
            var frame = new DispatcherFrame();
            // Fires on any completion, faults included, so PushFrame returns.
            task.ContinueWith(_ => frame.Continue = false);
            Dispatcher.UIThread.PushFrame(frame);
        }
        return task.GetAwaiter().GetResult();
    }
}
