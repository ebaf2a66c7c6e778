/*
 * Builds the menu groups once, at construction, from the entries in MenuConfigurationContext, and
 * turns the selection of a menu item into navigation. Each group takes its name from the localized
 * GroupLocaleKey of its first entry, or else from the raw Group value. Each entry becomes a
 * MenuItemViewModel that shares the same localizer. The toolkit generates a NavigateCommand from
 * Navigate, and it passes the item's key and caption to IViewNavigator.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalvoZo.Base.App;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;
using JalvoZo.Base.Models;
using JalvoZo.Base.NavigationUnit;
using JalvoZo.ViewModel;
using Microsoft.Extensions.DependencyInjection;

namespace JalvoZo.Base.MenusUnit;

/// <summary>
/// 菜单视图模型：按 Group 分组的菜单项
/// </summary>
public partial class MenuViewModel : ObservableObject
{
    public MenuViewModel()
    {
        // Before InitApp there is no provider, and so no groups.
        var context = AppEx.ServiceProvider?.GetService<MenuConfigurationContext>();
        var localizer = AppEx.ServiceProvider?.GetService<ILocalizer>();
        // Entries whose Group is null form one group, whose name stays null unless it is
        // localized.
        foreach (var group in context?.Menus.GroupBy(t => t.Group) ?? [])
        {
            // Only the first entry's GroupLocaleKey counts, so later entries of the same group
            // can't rename it.
            var localeKey = group.First().GroupLocaleKey;
            Groups.Add(new KeyValueGroup
            {
                GroupName = !string.IsNullOrWhiteSpace(localeKey) && localizer != null ? localizer[localeKey] : group.Key,
                Items = new ObservableCollection<MenuItemViewModel>(group.Select(t => new MenuItemViewModel(t, localizer)))
            });
        }
    }

    public ObservableCollection<KeyValueGroup> Groups { get; } = new();

    [RelayCommand]
    private void Navigate(MenuItemViewModel item)
    {
        // The two false flags are passed as they stand, and the item travels along as the page's
        // menu item.
        AppEx.GetRequiredService<IViewNavigator>()
            .NavigateTo(new NavigateParams(item.Key, item.Caption, false, false, item));
    }
}
