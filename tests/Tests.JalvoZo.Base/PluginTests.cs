/*
 * Checks plugin discovery during AppEx.InitApp. TestPlugin, in this assembly, registers
 * PluginService and adds a Test.Page menu entry. DllPlugin, loaded from the plugin folder, adds
 * its page and its menu entry. A PluginPath that names a missing folder adds neither, not even the
 * plugin in this assembly.
 */
using Avalonia.Headless.XUnit;
using JalvoZo.Base.App;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.Models;
using JalvoZo.Base.NavigationUnit;
using JalvoZo.Base.PluginUnit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Tests.JalvoZo.Base;

/// <summary>
/// An empty service whose registration shows that RegisterServices ran.
/// </summary>
public class PluginService;

public class TestPlugin(IOptions<OptionsSetting> settings) : PluginBase(settings)
{
    public override string PluginName => "Test";

    public override void ConfigureMenu(MenuConfigurationContext menuContext) =>
        menuContext.Menus.Add(new MenuItemModel { Key = "Test.Page", Group = "Test" });

    public override R Execute<T, R>(string methodName, T parameters) => throw new NotSupportedException();

    public override void RegisterServices(IServiceCollection services) => services.AddSingleton<PluginService>();
}

public class PluginTests
{
    /// <summary>
    /// Keys of every menu entry in the current container's MenuConfigurationContext.
    /// </summary>
    private static string[] MenuKeys() => AppEx.GetRequiredService<MenuConfigurationContext>().Menus.Select(m => m.Key!).ToArray();

    [AvaloniaFact]
    public void Plugin_in_a_loaded_assembly_adds_its_service_and_menu()
    {
        AppEx.InitApp<TestApp>();

        Assert.NotNull(AppEx.GetService<PluginService>());
        Assert.Contains("Test.Page", MenuKeys());
    }

    [AvaloniaFact]
    public void Plugin_dll_under_PluginPath_adds_its_page_and_menu()
    {
        AppEx.InitApp<TestApp>();
        var navigator = AppEx.GetRequiredService<IViewNavigator>();

        // Dll.Page is declared only in the plugin DLL, so this succeeds only if that DLL was
        // loaded; the type is matched by name.
        navigator.NavigateTo(new NavigateParams("Dll.Page"));

        Assert.Equal("DllPageViewModel", navigator.CurrentPage!.GetType().Name);
        Assert.Contains("Dll.Page", MenuKeys());
    }

    [AvaloniaFact]
    public void A_PluginPath_that_does_not_exist_adds_no_plugin()
    {
        // The variable points InitApp at a missing plugin folder and is cleared in finally, so
        // later tests see the default.
        Environment.SetEnvironmentVariable("PluginPath", Path.Combine(AppContext.BaseDirectory, "no-such-folder"));
        try
        {
            AppEx.InitApp<TestApp>();
        }
        finally
        {
            Environment.SetEnvironmentVariable("PluginPath", null);
        }

        // No plugin was loaded, so neither the service nor the menu entry exists.
        Assert.Null(AppEx.GetService<PluginService>());
        Assert.DoesNotContain("Test.Page", MenuKeys());
    }
}
