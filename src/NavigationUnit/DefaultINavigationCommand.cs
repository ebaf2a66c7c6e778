/*
 * Maps a key to a page view model type. When executed, it gets an instance from the DI container,
 * or else through a public parameterless constructor, copies the navigation parameters onto the
 * page and makes it the navigator's current page.
 */
using Microsoft.Extensions.DependencyInjection;

namespace JalvoZo.Base.NavigationUnit;

public class DefaultINavigationCommand : INavigationCommand
{
  public DefaultINavigationCommand(string key, System.Type type)
  {
    Key = key; InnerType = type;
  }

  public string Key { get; }

  public System.Type InnerType { get; }

  public void Execute(NavigationCommandContext context)
  {
    object instance = null;
    System.Reflection.ConstructorInfo constructor = null;
    var serviceProvider = App.AppEx.ServiceProvider;

    if (serviceProvider is not null)
    {
      try
      {
        // GetRequiredService throws InvalidOperationException when the type is not registered;
        // catching it falls back to the parameterless constructor.
        instance = serviceProvider.GetRequiredService(InnerType);
      }
      catch (InvalidOperationException)
      {
        constructor = InnerType.GetConstructor(Type.EmptyTypes);
      }
    }
    else
    {
      constructor = InnerType.GetConstructor(Type.EmptyTypes);
    }

    if (instance == null)
    {
      if (constructor == null)
      {
        throw new InvalidOperationException($"Type {InnerType.Name} does not have a parameterless constructor. Or you may need to add Type to DI.");
      }
      instance = constructor.Invoke(null);
    }

    var page = instance as PageViewModelBase;
    // A title the page set itself is kept; only a blank one is replaced by the caption.
    if (string.IsNullOrWhiteSpace(page.Title))
    {
      page.Title = context.Parms.Caption;
    }
    page.Key = context.Parms.Key;
    page.IsOpenOnceInTabbed = context?.Parms?.IsOpenOnceInTabbed ?? default;
    page.IsAlertWhenExit = context?.Parms?.IsAlertWhenExit ?? default;
    page.MenuItemInfo = context?.Parms?.MenuItemInfo;
    context.Navigator?.SetCurrentPage(page);
  }
}
