/*
 * Checks the lookup order of the registered localizer against the test app's texts: the zh-CN text
 * first, then the default culture's text, then the key itself. An unsupported culture is replaced
 * by the default, en-US.
 */
using System.Globalization;
using Avalonia.Headless.XUnit;
using JalvoZo.Base.App;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;

namespace Tests.JalvoZo.Base;

public class LocalizationTests
{
    [AvaloniaFact]
    public void Localizer_reads_current_then_default_culture_then_key()
    {
        AppEx.InitApp<TestApp>();
        var localizer = AppEx.GetRequiredService<ILocalizer>();

        localizer.CurrentCulture = new CultureInfo("zh-CN");
        Assert.Equal("首页", localizer["Menu.Home"]);
        Assert.Equal("Only English", localizer["OnlyEn"]);
        Assert.Equal("Missing.Key", localizer["Missing.Key"]);

        // fr-FR is not supported, so CurrentCulture falls back to en-US.
        localizer.CurrentCulture = new CultureInfo("fr-FR");
        Assert.Equal("en-US", localizer.CurrentCulture.Name);
        Assert.Equal("Home Page", localizer["Menu.Home"]);
    }
}
