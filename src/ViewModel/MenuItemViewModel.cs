/*
 * Wraps a MenuItemModel for display and builds the whole child tree recursively with the same
 * localizer. Key is fixed and never null. The toolkit generates Caption and Icon from their
 * fields, so later changes notify bindings.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;
using JalvoZo.Base.MenusUnit;

namespace JalvoZo.ViewModel;

/// <summary>
/// 菜单项视图模型
/// </summary>
public partial class MenuItemViewModel : ObservableObject
{
    public MenuItemViewModel(MenuItemModel model, ILocalizer? localizer)
    {
        // A null key becomes an empty string, which then also serves as the fallback caption.
        Key = model.Key ?? "";
        // The localized text of LocaleKey where that is set, else the key itself.
        Caption = !string.IsNullOrWhiteSpace(model.LocaleKey) && localizer != null ? localizer[model.LocaleKey] : Key;
        Icon = model.Icon;
        Items = new ObservableCollection<MenuItemViewModel>(model.Items.Select(t => new MenuItemViewModel(t, localizer)));
    }

    public string Key { get; }

    [ObservableProperty]
    private string caption;

    [ObservableProperty]
    private string? icon;

    public ObservableCollection<MenuItemViewModel> Items { get; }
}
