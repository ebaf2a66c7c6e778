using Avalonia.Threading;

namespace JalvoZo.Base.Helpers;

/// <summary>
/// 轻量防抖工具：延迟执行最后一次操作，并自动清理旧定时器。
/// </summary>
public class Debounce
{
    private readonly int _delay;
    private System.Threading.Timer? _timer;

    /// <param name="delay">等待毫秒数</param>
    public Debounce(int delay)
    {
        _delay = delay;
    }

    /// <summary>
    /// 触发一次防抖操作；新调用会取消尚未执行的定时器
    /// </summary>
    /// <param name="action">上层要执行的逻辑</param>
    public void Trigger(Action action)
    {
        // 取消旧定时器
        _timer?.Dispose();
        _timer = null;

        // 重新计时
        _timer = new System.Threading.Timer(_ =>
            {
                // 确保回调在 UI 线程执行
                Dispatcher.UIThread.InvokeAsync(action);
            },
            null,
            _delay,   // 首次延迟
            Timeout.Infinite);
    }
    
}
