#region

using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

#endregion

namespace JalvoZo.Base.MenusUnit;

/// <summary>
/// MenuUnit扩展方法类.
/// </summary>
public static class MenuUnitServiceCollectionExtensions
{
    /// <summary>
    /// 菜单扩展方法.
    /// </summary>
    /// <param name="services"></param>
    /// <param name="subDir">子文件目录</param>
    /// <param name="menuJson">json文件名称</param>
    /// <returns></returns>
    public static IServiceCollection AddMenuUnit(this IServiceCollection services, string subDir, string menuJson)
    {
        services.AddMenus(subDir, menuJson);
        return services;
    }

    /// <summary>
    /// 注入菜单集合
    /// </summary>
    /// <param name="services"></param>
    /// <param name="subDir">子文件目录</param>
    /// <param name="menuJson">json文件名称</param>
    /// <returns></returns>
    private static IServiceCollection AddMenus(this IServiceCollection services, string subDir, string menuJson)
    {
        // The path is resolved against the application base directory, not the working directory.
        var jsonFile = Path.Combine(AppContext.BaseDirectory, subDir, menuJson);
        // A missing file or malformed JSON throws here, at registration time.
        var menuItems = JsonSerializer.Deserialize<List<MenuItemModel>>(File.ReadAllBytes(jsonFile));
        // The file is read once into one context, which the plugin loader and the app share.
        services.AddSingleton(new MenuConfigurationContext(menuItems));
        return services;
    }
}
