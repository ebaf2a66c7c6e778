/*
 * Sets up the application's configuration and dependency-injection container, and finds a view for
 * a view model by naming convention. InitApp must run first. It builds the provider and stores it,
 * together with the configuration, on DesktopApp. The static service accessors, OptionsSetting and
 * the DI lookup in ViewLocatorBuild all read them back from there. CheckLicense reads a license
 * file from the application directory. When the check does not succeed, it puts a license window
 * in place of the main window or view.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data.Core.Plugins;
using JalvoZo.Base.i18nUnit.Extensions;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.NavigationUnit;
using JalvoZo.Base.PluginUnit;
using Dock.Model.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace JalvoZo.Base.App;

public static class AppEx
{
    /// <summary>
    /// These file and directory names are read only inside InitApp, so they must be changed before
    /// it runs to have any effect.
    /// </summary>
    public static string AppSettingName { get; set; } = "appsettings.json";
    public static string MenuSubDir { get; set; } = "Configs";
    public static string MenuJson { get; set; } = "menus.json";
    public static string I18nDirName { get; set; } = "i18n";
    
    /// <summary>
    /// 初始化应用程序
    /// </summary>
    /// <typeparam name="App">应用程序</typeparam>
    /// <param name="addServices">添加服务</param>
    public static void InitApp<App>(Action<IServiceCollection>? addServices = null)
    {
        // appsettings.json may be absent and is reloaded when it changes. Environment variables
        // are added after it, so a key present in both takes the environment value.
        var curConfiguration = new ConfigurationBuilder().AddJsonFile(AppSettingName, optional: true, reloadOnChange: true)
            .AddEnvironmentVariables().Build();
        var services = new ServiceCollection();
        // Caller registrations go in first. For a single-service lookup the Microsoft container
        // returns the last registration, so the IConfiguration and AppSettings entries added below
        // take precedence over any of the same type added here.
        addServices?.Invoke(services);
        services.AddSingleton<IConfiguration>(curConfiguration);
        services.AddSingleton<AppSettings>(new AppSettings(curConfiguration));

        #region 项目配置
        //程序配置
        services.Configure<Models.OptionsSetting>(options => curConfiguration.Bind(options));
        #endregion

        #region 项目扩展
        services.AddMenuUnit(MenuSubDir, MenuJson);
        services.AddNavigationUnit();
        services.AddPluginsUnit();
        #region 国际化
        services.AddLocalization<App>();
        #endregion

        #endregion

        #region 设置对象
        // The provider is built once, here. Services added to the collection afterwards are not
        // seen by it.
        var serviceProvider = services.BuildServiceProvider();
        var menusContext = serviceProvider.GetService<MenusUnit.MenuConfigurationContext>();
        // Because of the null-forgiving operator, the menu context must have been registered
        // above, or this line throws a NullReferenceException.
        menusContext!.Reorganization();
        // Storing the provider here is what lets ServiceProvider, GetService and
        // GetRequiredService find one.
        DesktopApp.ServiceProvider = serviceProvider;
        DesktopApp.Configuration = curConfiguration;
        #endregion
    }
    public static Control? ViewLocatorBuild(object? data, Func<object
                        , Tuple<Avalonia.Controls.Control, bool>?>? addedFunc = null)
    {
        if (data is null)
            return null;

        var type = data.GetType();
        // Every "ViewModel" in the full type name becomes "View", so App.ViewModels.MainViewModel
        // maps to App.Views.MainView, looked up in the same assembly.
        var name = type.FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
        // Type.GetType returns null when no such type exists, which sends control to the addedFunc
        // fallback.
        var viewType = Type.GetType($"{name}, {GetAssemblyName(type)}");
        var serviceProvider = ServiceProvider;
        if (viewType is not null)
        {
            Control control;
            if (serviceProvider is not null)
            {
                try
                {
                    // Views registered in the container get their dependencies injected.
                    // GetRequiredService throws InvalidOperationException for an unregistered
                    // type, and the catch then creates the view through its parameterless
                    // constructor.
                    control = (Control)serviceProvider.GetRequiredService(viewType);
                }
                catch (InvalidOperationException)
                {
                    control = (Control)Activator.CreateInstance(viewType)!;
                }
            }
            else
            {
                control = (Control)Activator.CreateInstance(viewType)!;
            }
            control.DataContext = data;

            return control;
        }
        var addViewModel = addedFunc?.Invoke(data);
        // The custom factory's control is used only when it returns a tuple whose second item is
        // true. A null result or false falls through to the placeholder.
        if (null != addViewModel && addViewModel.Item2)
        {
            return addViewModel.Item1;
        }
        // The placeholder shows the view name that was looked for, for example "Not Found:
        // App.Views.MainView".
        return new TextBlock { Text = "Not Found: " + name };
    }
    public static bool ViewLocatorMatch<TViewModelBase>(object? data) where TViewModelBase : class
    {
        // A null data value matches none of the type patterns, so the result is false.
        return data is TViewModelBase or NavigationUnit.PageViewModelBase or IDockable;
    }
    
    
    /// <summary>
    /// 获取程序集名称
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static string GetAssemblyName(Type type)
    {
        var typeName = type.AssemblyQualifiedName;
        if (typeName == null)
        {
            return string.Empty;
        }

        // The non-greedy group takes the text between the first two commas of the
        // assembly-qualified name: "X.MainViewModel, App, …" gives "App" after trimming. With
        // fewer than two commas the result is empty.
        var match = System.Text.RegularExpressions.Regex.Match(typeName, ",(.*?),");
        return match.Success ? match.Groups[1].Value.Trim() : string.Empty;
    }
    
    #region i18n国际化 添加

    private static IServiceCollection AddLocalization<App>(this IServiceCollection services)
    {
        // A blank I18nDirName falls back to "i18n". With App in namespace MyApp, the resource path
        // becomes "MyApp/Assets/i18n".
        var i18nDir = string.IsNullOrWhiteSpace(I18nDirName) ? "i18n" : I18nDirName;
        var i18N = $"{typeof(App).Namespace}/Assets/{i18nDir}";
        // Passes en-US and zh-CN as a culture list, en-US again as a separate culture, the current
        // thread culture, and the resource path.
        services.AddLocalization<i18nUnit.Providers.AvaloniaJsonLocalizationProvider>(()=>new i18nUnit.Options.AvaloniaLocalizationOptions(new List<CultureInfo>{new ("en-US"),new("zh-CN")}, new CultureInfo("en-US"),Thread.CurrentThread.CurrentCulture, i18N) );
        return services;
    }

    #endregion


    /// <summary>
    /// Yields null when there is no provider or when resolution throws, since CatchOrDefault is
    /// given no fallback here.
    /// </summary>
    public static Models.OptionsSetting OptionsSetting => CatchOrDefault(() => ServiceProvider?.GetService<IOptions<Models.OptionsSetting>>()?.Value!);
    /// <summary>
    /// The empty configuration is used only when reading DesktopApp.Configuration throws, and it is
    /// built anew on each such access. A null value passes through unchanged.
    /// </summary>
    public static IConfiguration Configuration => CatchOrDefault(() => DesktopApp.Configuration, new ConfigurationBuilder().Build());
    
    
    
    
    #region 服务扩句

    /// <summary>
    /// 此提供程序包含当前上下文的所有服务。
    /// </summary>
    public static IServiceProvider? ServiceProvider => DesktopApp.ServiceProvider;
    
    /// <summary>
    /// 获取指定类型的服务对象。
    /// </summary> 
    /// <returns>类型的服务对象，<typeparamref name="TService" />或<c>null</c>如果没有为这个类型定义的对象。</returns>
    public static TService? GetService<TService>() where TService : class
    {
        // Returns null both for an unregistered type and for an object that is not a TService,
        // because of the as cast.
        return GetService(typeof(TService)) as TService;
    }

    /// <summary>
    /// 获取指定类型的服务对象。
    /// </summary>
    /// <param name="type">The service type.</param>
    /// <returns>类型的服务对象，手动转换为对象，<paramref name="type" />或<c>null</c>如果没有为这个类型定义的对象。</returns>
    public static object? GetService(Type type)
    {
        // Requires DesktopApp.ServiceProvider to be set, as InitApp does. Because of the
        // null-forgiving operator, a missing provider surfaces as a NullReferenceException.
        return ServiceProvider!.GetService(type);
    }
    
    /// <summary>
    /// 获取指定类型的服务；如果该类型没有定义服务，则获取失败。
    /// </summary>
    /// <typeparam name="TService">The service type.</typeparam>
    /// <returns>The service object of type <typeparamref name="TService" />.</returns>
    /// <exception cref="System.InvalidOperationException">如果为这个类型没有这样的服务类型。定义的</exception>
    public static TService GetRequiredService<TService>() where TService : class
    {
        return (GetRequiredService(typeof(TService)) as TService)!;
    }

    /// <summary>
    /// 获取指定类型的服务；如果该类型没有定义服务，则无法获得服务。
    /// </summary> 
    /// <param name="type">The service type.</param>
    /// <returns>The service object of type <paramref name="type" />.</returns>
    /// <exception cref="System.InvalidOperationException">如果为这个类型没有这样的服务类型。定义的</exception>
    public static object GetRequiredService(Type type)
    {
        // The container throws InvalidOperationException when nothing is registered for the type.
        return ServiceProvider!.GetRequiredService(type);
    }

    
    /// <summary>
    /// 执行action，如果出现异常，返回默认值
    /// </summary>
    /// <param name="action">执行方法</param>
    /// <param name="defaultValue">默认值</param>
    /// <returns></returns>
    private static T CatchOrDefault<T>(Func<T> action, T? defaultValue = null) where T : class
    {
        try
        {
            // Catches every exception type and returns defaultValue, which is null unless a
            // fallback was passed.
            return action();
        }
        catch
        {
            return defaultValue ?? default!;
        }
    }

    
    

    #endregion

    #region License功能

    /// <summary>
    /// 检查License文件
    /// </summary>
    /// <param name="ApplicationLifetime"></param>
    /// <param name="pluginId"></param>
    /// <param name="publicKey"></param>
    /// <param name="action"></param>
    public static LicensesUnit.LicenseCheckInfo? CheckLicense(IApplicationLifetime? ApplicationLifetime, string pluginId, string publicKey, Action action)
    {
        var checkInfo = new LicensesUnit.LicenseCheckInfo();
        // The file "run.kh" is looked for in the application base directory, not in the working
        // directory.
        var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "run.kh");
        if (!File.Exists(filePath))
        {
            checkInfo.Code = LicensesUnit.CheckState.NotFound;
            checkInfo.Message = "未找到许可文件";
        }
        else
        {
            checkInfo = LicensesUnit.LicenseUtil.CheckInfo(filePath, pluginId, publicKey);
            // A successful check returns at once, leaving the main window untouched and skipping
            // action.
            if (checkInfo.Code == LicensesUnit.CheckState.Success)
                return checkInfo;
        }

        // Any other result, including a missing file, replaces the startup UI with the license
        // window. If the lifetime is null or is neither desktop nor single-view, no window is set.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            DisableAvaloniaDataAnnotationValidation();
            desktop.MainWindow = new LicensesUnit.LicenseWindow
            {
                DataContext = new LicensesUnit.LicenseViewModel(checkInfo, pluginId, publicKey)
            };
        }
        else if (ApplicationLifetime is ISingleViewApplicationLifetime singleViewPlatform)
        {
            singleViewPlatform.MainView = new LicensesUnit.LicenseWindow
            {
                DataContext = new LicensesUnit.LicenseViewModel(checkInfo, pluginId, publicKey)
            };
        }

        // action runs on every unsuccessful path, after the license UI has been assigned, and
        // checkInfo is returned carrying its failure code.
        action?.Invoke();
        return checkInfo;
    }

    /// <summary>
    /// Copies the matching plugins into an array first, because removing from
    /// BindingPlugins.DataValidators while enumerating it would fail.
    /// </summary>
    private static void DisableAvaloniaDataAnnotationValidation()
    {
        // Get an array of plugins to remove
        var dataValidationPluginsToRemove = BindingPlugins.DataValidators.OfType<DataAnnotationsValidationPlugin>().ToArray();
        // remove each entry found
        foreach (var plugin in dataValidationPluginsToRemove)
        {
            BindingPlugins.DataValidators.Remove(plugin);
        }
    }
    #endregion
    }
