using System.Threading;

namespace JalvoZo.Base.Extensions;

/// <summary>
///     延迟任务基类
/// </summary>
public class DelayedTask
{
    /// <summary>
    ///     空参构造
    /// </summary>
    public DelayedTask()
    {
    }

    /// <summary>
    ///     有参构造
    /// </summary>
    /// <param name="delay">延迟多少执行</param>
    public DelayedTask(int delay)
    {
        // Milliseconds that DelayedTaskService waits before calling Execute, which the service
        // calls with no token.
        Delay = delay;
    }

    /// <summary>
    ///     延迟时间
    /// </summary>
    public int Delay { get; set; }

    /// <summary>
    ///     执行任务标记
    /// </summary>
    public bool IsExecute { get; set; }

    /// <summary>
    ///     进行重写方法的实现
    /// </summary>
    /// <param name="cancellationToken">待实现任务的取消标记</param>
    public virtual void Execute(CancellationToken cancellationToken = default)
    {
    }

    /// <summary>
    ///     设置延迟时间
    /// </summary>
    /// <param name="msec">设置多少毫秒</param>
    public void SetDelay(int msec)
    {
        // Takes effect only if changed before the service takes this task.
        Delay = msec;
    }
}
