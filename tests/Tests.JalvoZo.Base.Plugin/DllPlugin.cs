/*
 * Plugin compiled into its own assembly and loaded from a plugin folder. It declares a page under
 * the key "Dll.Page" and adds one menu entry with that key in group "Dll". It registers no
 * services, and Execute throws for any method name.
 */
using JalvoZo.Base.Attributes;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.Models;
using JalvoZo.Base.NavigationUnit;
using JalvoZo.Base.PluginUnit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Tests.JalvoZo.Base.Plugin;

[NavigationCommand("Dll.Page")]
public class DllPageViewModel : PageViewModelBase;

public class DllPlugin(IOptions<OptionsSetting> settings) : PluginBase(settings)
{
    public override string PluginName => "Dll";

    public override void ConfigureMenu(MenuConfigurationContext menuContext) =>
        menuContext.Menus.Add(new MenuItemModel { Key = "Dll.Page", Group = "Dll" });

    public override R Execute<T, R>(string methodName, T parameters) => throw new NotSupportedException();

    public override void RegisterServices(IServiceCollection services) { }
}
