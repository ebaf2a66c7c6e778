/*
 * Carries a license check's outcome, text and license; Code defaults to Error.
 */
namespace JalvoZo.Base.LicensesUnit;

public class LicenseCheckInfo
{
    public string Message { get; set; } = string.Empty;

    public CheckState Code { get; set; } = CheckState.Error;

    public LicenseInfo LicenseInfo { get; set; } = new();
}
