/*
 * Runs licence files end to end, with a fresh key pair and temp folder for each test. A licence
 * signed for this machine validates, and an edited field breaks it. A mismatched plugin or machine
 * gives BindError, dates out of range give Error, and a missing file gives NotFound. It also
 * checks where files are written, that CheckLicense falls back to the licence window, and what
 * LicenseViewModel shows after a failed check.
 */
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless.XUnit;
using JalvoZo.Base.App;
using JalvoZo.Base.LicensesUnit;

namespace Tests.JalvoZo.Base;

public class LicenseTests : IDisposable
{
    /// <summary>
    /// xUnit creates one instance per test, so each test gets its own folder, which Dispose deletes
    /// with its contents.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;
    private readonly string _publicKey;
    private readonly string _privateKey;

    /// <summary>
    /// The private key signs in Check and the public key verifies, so both halves must come from
    /// this one pair.
    /// </summary>
    public LicenseTests() => LicenseCrypto.GenerateKeyPair(out _publicKey, out _privateKey);

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// Writes a Full-scope licence into _dir and checks it as plugin "Tests" with the matching
    /// public key; pluginId lets a test sign for another plugin.
    /// </summary>
    private LicenseCheckInfo Check(string uuid, DateTime expiration, DateTime updateEn, string pluginId = "Tests")
    {
        LicenseUtil.GenerateLicenseFile(LicenseScopeEnum.Full, expiration, updateEn, pluginId, uuid, _privateKey, _dir);
        return LicenseUtil.CheckInfo(Path.Combine(_dir, LicenseUtil.LicenseFileName), "Tests", _publicKey);
    }

    [Fact]
    public void Licence_signed_for_this_machine_checks_and_a_changed_field_does_not()
    {
        Assert.Equal(CheckState.Success, Check(PlatformHelpers.GetUUID(), DateTime.Now.AddDays(30), DateTime.Now).Code);

        var file = Path.Combine(_dir, LicenseUtil.LicenseFileName);
        // Changes Scope from 1 (Full) to 0 (Trial) in the JSON text, so the content no longer
        // matches its signature.
        File.WriteAllText(file, File.ReadAllText(file).Replace("\"Scope\": 1", "\"Scope\": 0"));
        var changed = LicenseUtil.CheckInfo(file, "Tests", _publicKey);
        Assert.Equal(CheckState.NotFound, changed.Code);
        // The altered file reports NotFound, yet its parsed content still carries the edited Trial
        // scope.
        Assert.Equal(LicenseScopeEnum.Trial, changed.LicenseInfo.Scope);
    }

    [Fact]
    public void CheckInfo_refuses_another_plugin_machine_old_build_expired_and_missing_file()
    {
        var uuid = PlatformHelpers.GetUUID();
        var later = DateTime.Now.AddDays(30);
        // Signed for plugin "Other" but checked as "Tests", so the result is BindError.
        Assert.Equal(CheckState.BindError, Check(uuid, later, DateTime.Now, "Other").Code);
        // A UUID that differs from this machine's also gives BindError.
        Assert.Equal(CheckState.BindError, Check("another-machine", later, DateTime.Now).Code);
        Assert.Equal(CheckState.Error, Check(uuid, later, new DateTime(2022, 8, 9)).Code);
        // An update date one day earlier than this one fails with Error, and a licence that
        // expires today still passes.
        Assert.Equal(CheckState.Success, Check(uuid, DateTime.Today, new DateTime(2022, 8, 10)).Code);
        // A licence that expired yesterday gives Error.
        Assert.Equal(CheckState.Error, Check(uuid, DateTime.Today.AddDays(-1), DateTime.Now).Code);
        // A path with no file gives NotFound.
        Assert.Equal(CheckState.NotFound, LicenseUtil.CheckInfo(Path.Combine(_dir, "none.kh"), "Tests", _publicKey).Code);
    }

    [Fact]
    public void Licence_and_reginfo_files_go_into_a_folder_or_to_the_given_file_name()
    {
        var sep = Path.DirectorySeparatorChar;
        // A folder path, or a path ending in a separator, gets the default names reginfo.json and
        // run.kh. A path with a file name is used as given, and the missing "new" and "named"
        // folders are created.
        LicenseUtil.SaveRegInfo("Tests", "u1", _dir);
        LicenseUtil.SaveRegInfo("Tests", "u1", Path.Combine(_dir, "new") + sep);
        LicenseUtil.SaveRegInfo("Tests", "u1", Path.Combine(_dir, "named", "reg.json"));
        LicenseUtil.GenerateLicenseFile(LicenseScopeEnum.Trial, DateTime.Now, DateTime.Now, "Tests", "u1", _privateKey, Path.Combine(_dir, "new") + sep);
        LicenseUtil.GenerateLicenseFile(LicenseScopeEnum.Trial, DateTime.Now, DateTime.Now, "Tests", "u1", _privateKey, Path.Combine(_dir, "named", "lic.kh"));

        foreach (var file in new[] { "reginfo.json", "new/reginfo.json", "named/reg.json", "new/run.kh", "named/lic.kh" })
            Assert.True(File.Exists(Path.Combine(_dir, file)), file);
        // The registration file holds the UUID as a JSON property.
        Assert.Contains("\"UUID\": \"u1\"", File.ReadAllText(Path.Combine(_dir, "named", "reg.json")));
    }

    [AvaloniaFact]
    public void CheckLicense_without_run_kh_shows_the_licence_window()
    {
        var ran = false;
        // A lifetime that is never started, used only to receive MainWindow.
        var lifetime = new ClassicDesktopStyleApplicationLifetime();

        // No run.kh is found, so the callback runs and the lifetime's main window becomes the
        // licence window.
        var info = AppEx.CheckLicense(lifetime, "Tests", _publicKey, () => ran = true);

        Assert.Equal(CheckState.NotFound, info!.Code);
        var window = Assert.IsType<LicenseWindow>(lifetime.MainWindow);
        var model = Assert.IsType<LicenseViewModel>(window.DataContext);
        Assert.True(ran);
        Assert.False(model.IsSuccess);
        // The registration text carries the plugin id and this machine's UUID in exactly this
        // format.
        Assert.Equal($"{{ \"PluginId\": \"Tests\", \"UUID\": \"{PlatformHelpers.GetUUID()}\"}}", model.QCoreData);
    }

    [Fact]
    public void LicenseViewModel_of_a_failed_check_shows_the_licence_fields()
    {
        // Signed for another machine, so the check fails with BindError; the view model still
        // shows the fields read from the file.
        var model = new LicenseViewModel(Check("another-machine", new DateTime(2030, 1, 2), DateTime.Now), "Tests", _publicKey);

        Assert.False(model.IsSuccess);
        Assert.Equal("UUID不匹配.", model.MsgInfo);
        Assert.Equal(("another-machine", "Tests", LicenseScopeEnum.Full), (model.UUID, model.PluginId, model.Scope));
        // The expiration is shown as year-month-day with 24-hour time.
        Assert.Equal("2030-01-02 00:00:00", model.ExpirationDate);
        Assert.False(string.IsNullOrEmpty(model.Signature));
    }
}
