/*
 * Registers the navigator and discovers navigation commands by scanning every assembly loaded at
 * call time, so assemblies loaded later are not covered.
 */
using JalvoZo.Base.Attributes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System.Reflection;

namespace JalvoZo.Base.NavigationUnit;

public static class NavigationUnitServiceCollectionExtensions
{
  public static IServiceCollection AddNavigationUnit(this IServiceCollection services)
  {

    // TryAdd keeps an earlier IViewNavigator registration if one exists.
    services.TryAddScoped<IViewNavigator, DefaultViewNavigator>();

    var navigationCommands = AppDomain.CurrentDomain.GetAssemblies()
        .SelectMany(assembly => assembly.GetTypes())
        .Where(type => typeof(INavigationCommand).IsAssignableFrom(type)
            && !type.IsInterface && !type.IsAbstract
            && type.GetCustomAttributes(typeof(AutoRegisterNavigationCommandAttribute), false).Any());

    // Command classes marked for auto-registration are added as singletons that DI constructs.
    foreach (var command in navigationCommands)
    {
      services.AddSingleton(typeof(INavigationCommand), command);
    }

    var pageViewModelTypes = AppDomain.CurrentDomain.GetAssemblies()
        .SelectMany(assembly => assembly.GetTypes())
        .Where(type => typeof(PageViewModelBase).IsAssignableFrom(type)
            && !type.IsInterface && !type.IsAbstract
            && type.GetCustomAttributes(typeof(NavigationCommandAttribute), false).Any());


    // Each page view model carrying NavigationCommandAttribute gets a DefaultINavigationCommand
    // built from the key of its first such attribute.
    var defaultNavigationCommands = pageViewModelTypes
        .Select(type => new DefaultINavigationCommand(
            ((NavigationCommandAttribute)type
                .GetCustomAttributes(typeof(NavigationCommandAttribute), false)
                .First()).Key,
            type));

    foreach (var command in defaultNavigationCommands)
    {
      // The factory returns the one prebuilt command instance, so every resolution shares it.
      services.AddSingleton(typeof(INavigationCommand), (s) => command);
    }
    return services;

  }
}
