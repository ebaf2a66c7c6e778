/*
 * Tests that AppEx.InitApp fills options and configuration, that an environment variable overrides
 * the file value on a later start, and that AppSettings reads values by section, list, typed key,
 * default and bound class.
 */
using Avalonia.Headless.XUnit;
using JalvoZo.Base;
using JalvoZo.Base.App;

namespace Tests.JalvoZo.Base;

/// <summary>
/// Target for binding the Mail section; it is never registered as a service, so resolving it must
/// throw.
/// </summary>
public class MailSettings
{
    public string? Host { get; set; }
    public int Port { get; set; }
}

public class StartupTests
{
    [AvaloniaFact]
    public void InitApp_binds_settings_and_environment_wins_over_the_file()
    {
        AppEx.InitApp<TestApp>();
        Assert.Equal("plugins", AppEx.OptionsSetting.PluginPath);
        Assert.Equal("out", AppEx.OptionsSetting.OutputPath);
        Assert.Equal("smtp.test", AppEx.Configuration["Mail:Host"]);
        Assert.Throws<InvalidOperationException>(() => AppEx.GetRequiredService<MailSettings>());

        Environment.SetEnvironmentVariable("OutputPath", "env-out");
        try
        {
            AppEx.InitApp<TestApp>();
        }
        finally
        {
            // The variable is process-wide, so it is cleared even if InitApp throws, and later
            // tests see file values again.
            Environment.SetEnvironmentVariable("OutputPath", null);
        }
        Assert.Equal("env-out", AppEx.OptionsSetting.OutputPath);
    }

    [AvaloniaFact]
    public void AppSettings_reads_sections_lists_conversions_and_bound_classes()
    {
        AppEx.InitApp<TestApp>();

        Assert.Equal("smtp.test", AppSettings.App("Mail", "Host"));
        Assert.Equal(["a@test", "b@test"], AppSettings.App<string>("Mail", "To"));
        Assert.Equal(25, AppSettings.GetAppConfig<int>("Mail:Port"));
        // Mail:Missing has no value, so the supplied 7 comes back.
        Assert.Equal(7, AppSettings.GetAppConfig("Mail:Missing", 7));
        Assert.Equal("smtp.test", AppSettings.GetConfig("Mail:Host"));
        Assert.Equal(25, AppSettings.Get<MailSettings>("Mail").Port);
        Assert.Equal("smtp.test", AppSettings.Bind("Mail", new MailSettings()).Host);
    }
}
