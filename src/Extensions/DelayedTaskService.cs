/*
 * Runs delayed work one item at a time. Each overload waits for a task's own Delay in
 * milliseconds, then calls its Execute, draining a queue in FIFO order or a stack in LIFO order
 * until it is empty. Delays add up, because the next wait starts only after the previous Execute
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JalvoZo.Base.Extensions;

/// <summary>
///     延迟任务服务提供者
/// </summary>
public class DelayedTaskService
{
    /// <summary>
    ///     CancellationToken 中取消 Delay 任务 (即验证是否取消了当前任务)
    /// </summary>
    /// <param name="msec">延迟时间多少毫秒</param>
    /// <param name="token">取消任务标记</param>
    /// <returns>任务标记信息</returns>
    private static async Task Delay(int msec, CancellationToken token)
    {
        var delayTask = Task.Delay(msec);
        try
        {
            // With CancellationToken.None the infinite delay never completes, so this is a plain
            // wait of msec milliseconds.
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
    ///     FIFO策略的任务添加到延迟队列
    /// </summary>
    /// <param name="tasks">FIFO队列策略的任务</param>
    public async Task AddTaskToDelay(Queue<DelayedTask> tasks)
    {
        // Items enqueued during the await are picked up as well. Execute runs with its default
        // token.
        while (tasks.TryDequeue(out var task))
        {
            await Delay(task.Delay, CancellationToken.None);
            task.Execute();
        }
    }

    /// <summary>
    ///     LIFO策略的任务添加到延迟队列
    /// </summary>
    /// <param name="tasks">LIFO队列策略的任务</param>
    public async Task AddTaskToDelay(Stack<DelayedTask> tasks)
    {
        // Same loop as the queue overload, but the most recently pushed task runs first.
        while (tasks.TryPop(out var task))
        {
            await Delay(task.Delay, CancellationToken.None);
            task.Execute();
        }
    }

    /// <summary>
    ///     添加任务到延迟队列
    /// </summary>
    /// <param name="delay">延迟时间</param>
    /// <param name="function">要被执行的方法</param>
    public async Task AddTaskToDelay(int delay, Action function)
    {
        await Delay(delay, CancellationToken.None);
        function();
    }
}
