using JalvoZo.Base.LicensesUnit;

namespace Tests.JalvoZo.Base;

public class LicenseTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public void Licence_signed_for_this_machine_checks_and_a_changed_field_does_not()
    {
        LicenseCrypto.GenerateKeyPair(out var publicKey, out var privateKey);
        LicenseUtil.GenerateLicenseFile(LicenseScopeEnum.Full, DateTime.Now.AddDays(30), DateTime.Now,
            "Tests", PlatformHelpers.GetUUID(), privateKey, _dir);
        var file = Path.Combine(_dir, LicenseUtil.LicenseFileName);

        Assert.Equal(CheckState.Success, LicenseUtil.CheckInfo(file, "Tests", publicKey).Code);

        File.WriteAllText(file, File.ReadAllText(file).Replace("\"Scope\": 1", "\"Scope\": 0"));
        var changed = LicenseUtil.CheckInfo(file, "Tests", publicKey);
        Assert.Equal(CheckState.NotFound, changed.Code);
        Assert.Equal(LicenseScopeEnum.Trial, changed.LicenseInfo.Scope);
    }
}
