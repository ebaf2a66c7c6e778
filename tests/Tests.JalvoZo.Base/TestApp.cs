using Avalonia;
using Avalonia.Headless;

[assembly: AvaloniaTestApplication(typeof(Tests.JalvoZo.Base.TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.JalvoZo.Base;

/// <summary>
/// The app under test: its namespace names the avares folder of its i18n files.
/// </summary>
public class TestApp : Application
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
