/*
 * Base view model for navigable pages; DefaultINavigationCommand fills Key, Title, the tab and
 * exit flags and the menu info from the navigation parameters after creating it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalvoZo.ViewModel;


namespace JalvoZo.Base.NavigationUnit;

public class PageViewModelBase : ObservableValidator
{
    #region properties
    public string Title { get;  set; }
    public string Key { get;  set; }

    public bool IsOpenOnceInTabbed { get; set; } = false;
    /// <summary>
    /// 功能未上線 isAlertWhenExit
    /// </summary>
    public bool IsAlertWhenExit { get; set; } = false;
    public MenuItemViewModel MenuItemInfo { get; set; }
    #endregion


}
