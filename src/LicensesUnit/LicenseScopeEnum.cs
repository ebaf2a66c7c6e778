namespace JalvoZo.Base.LicensesUnit;

/// <summary>
/// 开放的权限
/// </summary>
public enum LicenseScopeEnum
{
    Trial,
    Full
}
