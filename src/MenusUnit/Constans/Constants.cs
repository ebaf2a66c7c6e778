namespace JalvoZo.Base.MenusUnit.Constans;

/// <summary>
/// 常量定义
/// </summary>
public class Constants
{
    /// <summary>
    /// ICON路径
    /// </summary>
    public const string IconBasePath = "avares://JalvoZo.Base/Assets/";
}
