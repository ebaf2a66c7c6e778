/*
 * Plugin contract covering its name, the menu entries it adds, the services it registers, and a
 * generic call made by method name.
 */
using JalvoZo.Base.MenusUnit;
using Microsoft.Extensions.DependencyInjection;

namespace JalvoZo.Base.PluginUnit;

/// <summary>
/// 插件接口
/// </summary>
public interface IPlugin
{
  string PluginName { get; }

  void ConfigureMenu(MenuConfigurationContext menuContext);

  R Execute<T, R>(string methodName, T parameters) where R : PluginResult;

  void RegisterServices(IServiceCollection services);
}
