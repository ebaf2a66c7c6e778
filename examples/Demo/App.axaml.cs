/*
 * Sets up the app's services first, then checks the licence against the built-in public key. Only
 * when that check succeeds under a classic desktop lifetime does it create the main window with
 * its view model.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Demo.ViewModels;
using Demo.Views;
using JalvoZo.Base.App;
using JalvoZo.Base.LicensesUnit;

namespace Demo;

public class App : Application
{
    public override void Initialize() => AvaloniaXamlLoader.Load(this);

    public override void OnFrameworkInitializationCompleted()
    {
        AppEx.InitApp<App>();
        // Without a valid run.kh beside the app, CheckLicense shows the LicenseWindow instead.
        var check = AppEx.CheckLicense(ApplicationLifetime, "Demo", LicenseUtil.DefaultSysPublicKey,
            () => Console.WriteLine("No valid licence: the licence window is shown."));
        // A null check result counts as failure, just like any code other than Success, so no
        // MainWindow is set here.
        if (check?.Code == CheckState.Success && ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = new MainWindow { DataContext = new MainWindowViewModel() };
        }

        base.OnFrameworkInitializationCompleted();
    }
}
