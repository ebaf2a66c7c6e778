/*
 * Exercises the helper library: how often DelayAndRetries.Try calls its action, the early end of a
 * cancelled delay, the order in which queued and stacked delayed tasks run, and debouncing onto
 * the UI thread. It also covers main-window lookup for both lifetime kinds, the collection and
 * service-registration helpers, the boolean-to-class behavior and the path converter's fallbacks.
 * The Avalonia tests run on the headless UI thread.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Threading;
using JalvoZo.Base.ConverterEx;
using JalvoZo.Base.Extensions;
using JalvoZo.Base.Helpers;
using Microsoft.Extensions.DependencyInjection;

namespace Tests.JalvoZo.Base;

public class HelperTests
{
    /// <summary>
    /// Appends its id to the shared list when it runs, so the tests can compare run order; 10 is
    /// passed to the base as it stands.
    /// </summary>
    private class RecordingTask(List<int> order, int id) : DelayedTask(10)
    {
        public override void Execute(CancellationToken cancellationToken = default) => order.Add(id);
    }

    /// <summary>A single-view lifetime (Avalonia's interface can't be implemented by a class) holding one MainView.</summary>
    public class SingleView : System.Reflection.DispatchProxy
    {
        /// <summary>
        /// One static border that serves as the lifetime's only view.
        /// </summary>
        public static readonly Border View = new();

        /// <summary>
        /// Answers every interface member with View, so MainView on the proxy yields that border.
        /// </summary>
        protected override object? Invoke(System.Reflection.MethodInfo? method, object?[]? args) => View;
    }

    [Fact]
    public void Try_retries_until_success_and_rethrows_after_retries_plus_one_calls()
    {
        var calls = 0;
        // The action fails on calls 1 and 2 and succeeds on call 3, within the 5 allowed retries.
        DelayAndRetries.Try(() => { if (++calls < 3) throw new InvalidOperationException(); }, 5);
        Assert.Equal(3, calls);

        calls = 0;
        // With 2 retries, an action that always fails runs 1 + 2 = 3 times before the exception
        // propagates.
        Assert.Throws<InvalidOperationException>(() => DelayAndRetries.Try(() => { calls++; throw new InvalidOperationException(); }, 2));
        Assert.Equal(3, calls);
    }

    [Fact]
    public async Task Delays_end_early_when_cancelled_and_run_queues_and_stacks_in_order()
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // The token cancels after 50 ms, so the 10000 ms delay must return, not throw, well within
        // 5000 ms.
        await DelayAndRetries.DelayAndCancel(10000, new CancellationTokenSource(50).Token);
        Assert.True(watch.ElapsedMilliseconds < 5000);

        var order = new List<int>();
        var service = new DelayedTaskService();
        await service.AddTaskToDelay(new Queue<DelayedTask>([new RecordingTask(order, 1), new RecordingTask(order, 2)]));
        // The queue runs 1 then 2, first in first out. The stack built from [3, 4] pops 4 first.
        // The action overload runs last, which gives [1, 2, 4, 3, 5].
        await service.AddTaskToDelay(new Stack<DelayedTask>([new RecordingTask(order, 3), new RecordingTask(order, 4)]));
        await service.AddTaskToDelay(10, () => order.Add(5));
        Assert.Equal([1, 2, 4, 3, 5], order);
    }

    [AvaloniaFact]
    public void Debounce_runs_only_the_last_action_on_the_UI_thread()
    {
        var ran = new List<string>();
        var debounce = new Debounce(50);
        debounce.Trigger(() => ran.Add("first"));
        // This second trigger comes within the 50 ms window, so it replaces the first action.
        debounce.Trigger(() => ran.Add(Dispatcher.UIThread.CheckAccess() ? "last on UI" : "last elsewhere"));

        // Keeps the dispatcher pumping for 300 ms so the debounce can fire on the UI thread; the
        // 42 shows the task's result is passed through.
        Assert.Equal(42, Task.Run(async () => { await Task.Delay(300); return 42; }).WaitOnDispatcherFrame());
        Assert.Equal(["last on UI"], ran);
    }

    [AvaloniaFact]
    public void Lifetimes_collections_and_services_helpers()
    {
        var window = new Window();
        Assert.Same(window, new ClassicDesktopStyleApplicationLifetime { MainWindow = window }.GetMainWindow());
        // DispatchProxy builds an ISingleViewApplicationLifetime whose MainView is the border, and
        // GetMainWindow returns that view.
        Assert.Same(SingleView.View, System.Reflection.DispatchProxy.Create<ISingleViewApplicationLifetime, SingleView>().GetMainWindow());

        Assert.Equal([1, 2], new[] { 1, 2 }.ToObservableCollection());

        // Registering the same pair twice leaves a single descriptor.
        var services = new ServiceCollection().TryAddSingleton<HelperTests, HelperTests>().TryAddSingleton<HelperTests, HelperTests>();
        Assert.Single(services);
    }

    [AvaloniaFact]
    public void BooleanToClassBindingBehavior_swaps_the_classes_as_Value_changes()
    {
        var border = new Border();
        var behavior = new BooleanToClassBindingBehavior { ClassTrue = "on", ClassFalse = "off" };
        behavior.Attach(border);
        // Before Value is ever set, the false class is applied on attach.
        Assert.Equal(["off"], border.Classes);

        behavior.Value = true;
        Assert.Equal(["on"], border.Classes);
        behavior.Value = false;
        Assert.Equal(["off"], border.Classes);

        // ClassFalse left unset: attaching must not throw and Value is still observed.
        var onlyTrue = new Border();
        var onlyTrueBehavior = new BooleanToClassBindingBehavior { ClassTrue = "on" };
        onlyTrueBehavior.Attach(onlyTrue);
        onlyTrueBehavior.Value = true;
        Assert.Equal(["on"], onlyTrue.Classes);
        onlyTrueBehavior.Value = false;
        // With ClassFalse unset, a false Value leaves no class at all.
        Assert.Empty(onlyTrue.Classes);
    }

    [AvaloniaFact]
    public void NullToDefaultPathConverter_passes_a_path_else_the_parameter_else_the_default()
    {
        var converter = new NullToDefaultPathConverter();
        // A non-empty path passes through; null yields the parameter; an empty string with no
        // parameter yields a StreamGeometry.
        Assert.Equal("M0 0 L1 1", converter.Convert("M0 0 L1 1", null, null, null));
        Assert.Equal("param", converter.Convert(null, null, "param", null));
        Assert.IsType<StreamGeometry>(converter.Convert("", null, null, null));
    }
}
