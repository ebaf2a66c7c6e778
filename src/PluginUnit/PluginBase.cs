/*
 * Abstract plugin contract: subclasses are built with the options passed to the constructor, then
 * asked to register services and configure menus. PluginResult carries a nullable success flag.
 */
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace JalvoZo.Base.PluginUnit;

public abstract class PluginBase : IPlugin
{
  protected OptionsSetting AppSettings { get; }

  public PluginBase(IOptions<OptionsSetting> appSettings)
  {
    // The options value is read once, at construction.
    this.AppSettings = appSettings.Value;
  }
  public abstract string PluginName { get; }

  public abstract void ConfigureMenu(MenuConfigurationContext menuContext);
  public abstract R Execute<T, R>(string methodName, T parameters) where R : PluginResult;
  public abstract void RegisterServices(IServiceCollection services);
}

public class PluginResult
{
  public PluginResult(bool ok) => OK = ok;
  public bool? OK { get; set; }

  public static PluginResult SetOk(bool ok)
  {
    return new PluginResult(ok);
  }
}
