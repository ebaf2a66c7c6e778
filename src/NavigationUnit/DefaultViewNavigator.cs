/*
 * Resolves navigation requests by key against the injected navigation commands and keeps the page
 * they produce as the current page, raising PropertyChanged so bound views can refresh.
 * NavigateParams and NavigationCommandContext carry the request into a command, which calls back
 * SetCurrentPage on the navigator it receives.
 */
using System.ComponentModel;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;

namespace JalvoZo.Base.NavigationUnit;

public class DefaultViewNavigator : IViewNavigator
{
  private readonly ILocalizer? _localizer;
  private readonly IEnumerable<INavigationCommand> _commands;
  public PageViewModelBase? CurrentPage { get; private set; }
  public DefaultViewNavigator(ILocalizer localizer, IEnumerable<INavigationCommand> commands)
  {
    _localizer = localizer;
    _commands = commands;
  }

  public void NavigateTo(NavigateParams para)
  {
    if (para is null || string.IsNullOrWhiteSpace(para.Key))
    {
      throw new System.ArgumentNullException(nameof(para));
    }
    var key = para.Key;
    // If several commands share a key, the first one in the injected sequence wins.
    var command = _commands.FirstOrDefault(x => x.Key == key);

    // The key PAGEBASE.EMPTY needs no registered command and yields a blank PageViewModelBase; if
    // a command with that key does exist, that command runs instead.
    if (command is null && key== "PAGEBASE.EMPTY")
    {
       SetCurrentPage(new PageViewModelBase());
    }
    else
    {
      // Any other key with no matching command is an error rather than a silent no-op.
      if (command is null) throw new NavigationCommandNotFoundException(key);

      command.Execute(new NavigationCommandContext(this, para));
    }
  }

  public event PropertyChangedEventHandler PropertyChanged;


  public void SetCurrentPage(PageViewModelBase page)
  {
    // Called both directly and by commands through the context; the event names CurrentPage so
    // listeners reread it.
    CurrentPage = page;
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentPage)));
 
  }
}

public class NavigateParams
{
  public string Caption { get; set; } = "";
  public bool IsOpenOnceInTabbed { get; set; } = false;
  public bool IsAlertWhenExit { get; set; } = false;
  public NavigateParams(string key)
  {
    Key = key; IsOpenOnceInTabbed = false; IsAlertWhenExit = false;

  }
  public NavigateParams(string key, string caption, bool isOpenOnceInTabbed, bool isAlertWhenExit, JalvoZo.ViewModel.MenuItemViewModel menuItemInfo)
  {
    Key = key; Caption = caption; IsOpenOnceInTabbed =
    isOpenOnceInTabbed; IsAlertWhenExit = isAlertWhenExit; MenuItemInfo = menuItemInfo;

  }
  public string Key { get; set; }
  public JalvoZo.ViewModel.MenuItemViewModel? MenuItemInfo { get; set; }
}

public class NavigationCommandContext
{
  public IViewNavigator Navigator { get; set; }
  public NavigateParams Parms { get; set; }
  public NavigationCommandContext(IViewNavigator navigator, NavigateParams param) => (Navigator, Parms) = (navigator, param);
}

public class NavigationCommandNotFoundException : System.ApplicationException
{
  public NavigationCommandNotFoundException()
      : base("Navigation command not found")
  {

  }

  public NavigationCommandNotFoundException(string message)
      : base(message)
  {

  }

  public NavigationCommandNotFoundException(string message, System.Exception innerException)
      : base(message, innerException)
  {

  }
}
