namespace JalvoZo.Base.LicensesUnit;

/// <summary>
/// The result of a licence check.
/// </summary>
public enum CheckState
{
    Success,
    NotFound,
    BindError,
    Error
}
