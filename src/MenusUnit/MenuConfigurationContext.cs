/*
 * Holds the list of menu items and can merge duplicates. The constructor copies the given items
 * into a new list, or starts with an empty one for null or an empty sequence. Reorganization
 * replaces Menus with one item for each distinct combination of key, locale key, group, group
 * locale key, command type and command parameter, in order of first appearance.
 */
using System.Collections.Generic;
using System.Linq;

namespace JalvoZo.Base.MenusUnit;

/// <summary>
/// 菜单上下文
/// </summary>
public class MenuConfigurationContext
{
    /// <summary>
    /// 菜单集合 
    /// </summary>
    public List<MenuItemModel> Menus { get; set; }

    /// <summary>
    /// 重写构造函数，支持从服务获取菜单集合
    /// </summary>
    /// <param name="menuItems"></param>
    public MenuConfigurationContext(IEnumerable<MenuItemModel>? menuItems = null)
    {
        Menus = menuItems != null && menuItems.Any() ? menuItems.ToList() : new List<MenuItemModel>();
    }

    /// <summary>
    /// 菜单重组
    /// </summary>
    public void Reorganization()
    {
        // Items that differ only in Icon or child items fall into one group. For example, two
        // matching entries with two children each become one entry whose children are all four,
        // passed through Distinct.
        var menuItems = Menus
            .GroupBy(t => new
            {
                t.Key,
                t.LocaleKey,
                t.Group,
                t.GroupLocaleKey,
                t.CommandType,
                t.CommandParameter
            });
        // With an empty list, Menus is left as it is.
        if (menuItems.Any())
        {
            var tempMenuGroup = new List<MenuItemModel>();
            foreach (var menuItem in menuItems)
            {
                tempMenuGroup.Add(new MenuItemModel
                {
                    Key = menuItem.Key.Key,
                    LocaleKey = menuItem.Key.LocaleKey,
                    Group = menuItem.Key.Group,
                    GroupLocaleKey = menuItem.Key.GroupLocaleKey,
                    CommandType = menuItem.Key.CommandType,
                    CommandParameter = menuItem.Key.CommandParameter,
                    Icon = menuItem.FirstOrDefault(t => !string.IsNullOrWhiteSpace(t?.Icon))?.Icon ?? "",
                    Items = menuItem.SelectMany(t => t.Items).Distinct().ToList()
                });
            }

            Menus = tempMenuGroup;
        }
    }
}
