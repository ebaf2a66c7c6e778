/*
 * Builds menus from the test app's configuration under en-US and checks the group names, captions,
 * icons and children. It also checks that the template selector picks the "menu" template for
 * items with children and "single" for leaves.
 */
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Headless.XUnit;
using JalvoZo.Base.App;
using JalvoZo.Base.ConverterEx;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;
using JalvoZo.Base.MenusUnit;
using JalvoZo.ViewModel;

namespace Tests.JalvoZo.Base;

public class MenuTests
{
    [AvaloniaFact]
    public void MenuViewModel_groups_menus_json_with_localized_captions()
    {
        AppEx.InitApp<TestApp>();
        // Set before building, because captions are localized once, in the constructors, and are
        // not refreshed.
        AppEx.GetRequiredService<ILocalizer>().CurrentCulture = new CultureInfo("en-US");

        var groups = new MenuViewModel().Groups;

        // Take(2) leaves out further groups, such as the "Test" group that the test plugin adds.
        Assert.Equal(["Main Group", "Other"], groups.Take(2).Select(g => g.GroupName));
        // The two "Home" entries of menus.json are merged: the first non-blank Icon, the children joined.
        var home = Assert.Single(groups[0].Items!);
        Assert.Equal("Home Page", home.Caption);
        Assert.Equal("M0 0", home.Icon);
        Assert.Equal("Child", Assert.Single(home.Items).Caption);
        Assert.Equal("About", Assert.Single(groups[1].Items!).Caption);
    }

    [AvaloniaFact]
    public void DynamicDataTemplateSelector_picks_menu_for_children_and_single_for_a_leaf()
    {
        var selector = new DynamicDataTemplateSelector();
        selector.AvailableTemplates["menu"] = new FuncDataTemplate<object>((_, _) => new TextBlock { Text = "menu" });
        selector.AvailableTemplates["single"] = new FuncDataTemplate<object>((_, _) => new TextBlock { Text = "single" });
        // Built without a localizer, so every caption equals its key.
        var parent = new MenuItemViewModel(new MenuItemModel { Key = "P", Items = [new MenuItemModel { Key = "C" }] }, null);

        // The parent has one child, so the selector uses the "menu" template.
        Assert.Equal("menu", ((TextBlock)selector.Build(parent)).Text);
        // The child has no items of its own, so it gets the "single" template.
        Assert.Equal("single", ((TextBlock)selector.Build(parent.Items[0])).Text);
        // Match accepts the menu item view model.
        Assert.True(selector.Match(parent));
    }
}
