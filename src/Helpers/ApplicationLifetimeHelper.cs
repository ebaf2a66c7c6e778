/*
 * Extension that finds the app's top-level control: the main window under a classic desktop
 * lifetime, or the main view under a single-view lifetime.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

namespace JalvoZo.Base.Helpers;

public static class ApplicationLifetimeHelper
{
    /// <summary>
    /// 获取应用程序的主窗口控件，兼容经典桌面生命周期和单视图生命周期
    /// </summary>
    public static Control? GetMainWindow(this IApplicationLifetime ApplicationLifetime)
    {
        switch (ApplicationLifetime)
        {
            case IClassicDesktopStyleApplicationLifetime classic:
                return classic.MainWindow;
            case ISingleViewApplicationLifetime single:
                return single.MainView;
        }
        // Any other lifetime, or null, yields null.
        return null;
    }
}
