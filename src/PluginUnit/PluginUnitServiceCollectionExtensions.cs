/*
 * Loads plugins at startup. It resolves the options and menu context from a temporary provider,
 * then instantiates each concrete PluginBase subclass found in loaded assemblies and in each DLL
 * under the configured plugin path. Each plugin registers its services and adds menu entries. Page
 * view models in plugin DLLs also get navigation commands. All of this happens during service
 * registration, so plugin services land in the same collection.
 */
using JalvoZo.Base.Models;
using JalvoZo.Base.NavigationUnit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System.Reflection;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.Attributes;

namespace JalvoZo.Base.PluginUnit;



public static class PluginUnitServiceCollectionExtensions
{
  public static IServiceCollection AddPluginsUnit(this IServiceCollection services)
  {
    // This temporary provider only resolves the options and the menu context, so both must be
    // registered before this call; it is disposed when this method returns.
    using var provider = services.BuildServiceProvider();
    var settings = provider.GetService<IOptions<OptionsSetting>>();
    var menuContext = provider.GetService<MenuConfigurationContext>();
    ////要先設定好： OptionsSetting and menuContext。利用PluginBase的建構子注入
    if (settings is null || settings.Value is null || menuContext is null)
    {
      throw new Exception("OptionsSetting Or MenuConfigurationContext Not Found");
    }
    var pluginPath = settings.Value.PluginPath;

    // Without the plugin directory the method returns early, so PluginBase subclasses in already
    // loaded assemblies are skipped as well.
    if (!Directory.Exists(pluginPath)) { return services; }


    /// 此方式先讀入目前同一Assembly的Menu/Service
    var appAsms = AppDomain.CurrentDomain.GetAssemblies();

    foreach (var asm in appAsms)
    {
      // Instances are created through a constructor taking the IOptions argument, so each subclass
      // needs one accepting that single parameter.
      var mods = asm.GetTypes()
          .Where(t => typeof(PluginBase).IsAssignableFrom(t) && !t.IsAbstract)
          .Select(t => (IPlugin)Activator.CreateInstance(t, settings)!);


      foreach (var plugin in mods)
      {
        plugin.RegisterServices(services);
        plugin.ConfigureMenu(menuContext);
      }
    }

    /// 此方式會讀入指定目錄下所有的Assembly的Menu/Service
    var pluginDlls = Directory.GetFiles(pluginPath, @"*.dll", SearchOption.AllDirectories);

    foreach (var path in pluginDlls)
    {
      // Each DLL, including those in subfolders, is loaded into the current domain.
      Assembly asm = Assembly.LoadFrom(path);

      var navigationCommands = asm
        .GetTypes()
        .Where(type => typeof(PageViewModelBase).IsAssignableFrom(type)
          && !type.IsInterface && !type.IsAbstract
          && type.GetCustomAttributes(typeof(NavigationCommandAttribute), false).Any())
        .Select(type => new DefaultINavigationCommand(
            ((NavigationCommandAttribute)type
            .GetCustomAttributes(typeof(NavigationCommandAttribute), false)
            .First()).Key,
            type)
        );

      foreach (var command in navigationCommands)
      {
        // Unlike in the navigation unit scan, these commands are added as ready-made instances.
        services.AddSingleton(typeof(INavigationCommand), command);
      }

      var mods = asm.GetTypes()
          .Where(t => typeof(PluginBase).IsAssignableFrom(t) && !t.IsAbstract)
          .Select(t => (IPlugin)Activator.CreateInstance(t, settings)!);


      foreach (var plugin in mods)
      {
        plugin.RegisterServices(services);
        plugin.ConfigureMenu(menuContext);
      }
    }


    return services;
  }
}
