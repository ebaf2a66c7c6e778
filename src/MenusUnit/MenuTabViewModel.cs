/*
 * Wraps one MenuViewModel as an observable Content property; a null argument is replaced by a new
 * MenuViewModel.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace JalvoZo.Base.MenusUnit;

/// <summary>
/// 菜单页面
/// </summary>
/// <param name="menuViewModel"></param>
public partial class MenuTabViewModel(MenuViewModel menuViewModel) : ObservableObject
{
    [ObservableProperty]
    private MenuViewModel content = menuViewModel ?? new MenuViewModel();


}
