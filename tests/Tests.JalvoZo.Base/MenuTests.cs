using System.Globalization;
using Avalonia.Headless.XUnit;
using JalvoZo.Base.App;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;
using JalvoZo.Base.MenusUnit;

namespace Tests.JalvoZo.Base;

public class MenuTests
{
    [AvaloniaFact]
    public void MenuViewModel_groups_menus_json_with_localized_captions()
    {
        AppEx.InitApp<TestApp>();
        AppEx.GetRequiredService<ILocalizer>().CurrentCulture = new CultureInfo("en-US");

        var groups = new MenuViewModel().Groups;

        Assert.Equal(["Main Group", "Other"], groups.Take(2).Select(g => g.GroupName));
        var home = Assert.Single(groups[0].Items!);
        Assert.Equal("Home Page", home.Caption);
        Assert.Equal("About", Assert.Single(groups[1].Items!).Caption);
    }
}
