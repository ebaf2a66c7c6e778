/*
 * Plain data for one menu entry: its keys for lookup and localization, its group, command data,
 * its icon and nested entries.
 */
namespace JalvoZo.Base.MenusUnit;

/// <summary>
/// 菜单项，Configs/menus.json 中的一项
/// </summary>
public class MenuItemModel
{
    public string? Key { get; set; }
    public string? LocaleKey { get; set; }
    public string? Group { get; set; }
    public string? GroupLocaleKey { get; set; }
    public string? CommandType { get; set; }
    public string? CommandParameter { get; set; }
    public string? Icon { get; set; }
    /// <summary>
    /// Starts as an empty list, so recursive construction can select over it without a null check.
    /// </summary>
    public List<MenuItemModel> Items { get; set; } = new();
}
