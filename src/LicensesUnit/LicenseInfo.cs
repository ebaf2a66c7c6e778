/*
 * Holds one license's fields; LicenseCrypto signs every field except Signature, which stores the
 * Base64 result.
 */
namespace JalvoZo.Base.LicensesUnit;

public class LicenseInfo
{
    //插件ID
    public string? PluginId { get; set; }

    //绑定的UUID
    public string? UUID { get; set; }

    //开放的权限
    public LicenseScopeEnum Scope { get; set; }

    //过期时间
    public DateTime ExpirationDate { get; set; }

    //检测的程序编辑时间，不支持比编辑时间比较早的程序
    public DateTime UpdateEnDateTime { get; set; }

    //签名内容
    public string? Signature { get; set; }
}
