/*
 * Names a group and holds its menu item view models in an observable collection.
 */
using System.Collections.ObjectModel;
using System.Text.Unicode;
using JalvoZo.Base.MenusUnit;
using JalvoZo.ViewModel;

namespace JalvoZo.Base.Models;

public class KeyValueGroup
{
    public string? GroupName { get; set; }
    public ObservableCollection<MenuItemViewModel>? Items { get; set; }
}
