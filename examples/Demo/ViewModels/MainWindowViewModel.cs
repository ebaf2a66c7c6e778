/*
 * Holds the menu and the registered navigator, which is resolved at construction, so services must
 * already exist.
 */
using JalvoZo.Base.App;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.NavigationUnit;

namespace Demo.ViewModels;

public class MainWindowViewModel
{
    public MenuTabViewModel Menu { get; } = new(new MenuViewModel());

    public IViewNavigator Navigator { get; } = AppEx.GetRequiredService<IViewNavigator>();
}
