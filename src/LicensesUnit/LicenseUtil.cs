/*
 * Writes and checks signed license files, and writes registration files. GenerateLicenseFile
 * builds a LicenseInfo, signs it with a private key through LicenseCrypto.Sign and saves it as
 * indented JSON. CheckInfo loads that JSON and verifies it with the matching public key. It then
 * compares the plugin id, the machine UUID from PlatformHelpers, the update date floor and the
 * expiration date in that order, returning at the first check that fails. SaveRegInfo writes a
 * plugin id and UUID pair as JSON, and both writers resolve their output path the same way.
 */
using System.Text.Json;

namespace JalvoZo.Base.LicensesUnit;

/// <summary>
/// 印象许可文件生成辅助类
/// </summary>
public static class LicenseUtil
{
    //许可证文件名称
    public const string LicenseFileName = "run.kh";

    /// <summary>
    /// 获取检测日期
    /// </summary>
    public static string UpdateDate = "20220810";

    /// <summary>
    /// 默认公钥
    /// </summary>
    public static string DefaultSysPublicKey
    {
        // Passed as the publicKey argument, this must pair with the private key given to
        // GenerateLicenseFile, or every check stops at the signature step.
        get => "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAxcxKHFPECmJKWI5vFCwlLeKhkckf/hbkEHuSyIbc+uRIzu2PE3GcqKTcS84CXM36MIfVlknaXKphwWdXCiBcyEE0R33a73gfgc+fjML3CGWFzowtXJLEi4lV52zE80SWyyD6G0/6mheoXhmymi1HTSEofsA5vCgc7RGrRilBWZ1Lpw/BuBkvagKycLJF/kv3UiCVPBBE+z35DZNjdH/R2jNMbku/gmewzjLzbmtjXyruUt2DzqD3ngN8Fy7kIj3xzh6pPoKWrFPH14I7nqRpaHmufRjZtu1RFoJYNy5ZQMfgiJbli0Utf6JgwJ6Qj+kL9ssgkvG+mGCQ7VPV5RR9wQIDAQAB";
    }

    public static LicenseInfo LoadInfo(string fileName)
    {
        // A malformed file throws JsonException instead of returning null, while a file holding
        // the JSON literal null yields null.
        var license = JsonSerializer.Deserialize<LicenseInfo>(File.ReadAllBytes(fileName));
        return license;
    }

    /// <summary>
    /// info中的publicKey需要和生成的是一个否则签名是无效的
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="pluginId"></param>
    /// <param name="publicKey"></param>
    /// <returns></returns>
    public static LicenseCheckInfo CheckInfo(string fileName, string pluginId, string publicKey)
    {
        // A missing file and a file holding JSON null both reach the branch below.
        var license = File.Exists(fileName) ? LoadInfo(fileName) : null;

        if (license == null)
        {
            return new LicenseCheckInfo
            {
                Code = CheckState.NotFound,
                Message = "许可文件没有找到",
                LicenseInfo = null
            };
        }

        //验证签名
        if (!LicenseCrypto.Verify(license, publicKey))
        {
            // Verify re-serializes the loaded fields, so an edit to any of them is caught here,
            // before the id, UUID or date checks run.
            return new LicenseCheckInfo
            {
                Code = CheckState.NotFound,
                Message = "签名失败，许可文件已经被篡改",
                LicenseInfo = license
            };
        }

        //检测应用标识
        if (license.PluginId != pluginId)
        {
            return new LicenseCheckInfo
            {
                Code = CheckState.BindError,
                Message = "程序标识符不匹配.",
                LicenseInfo = license
            };
        }

        // On platforms other than Windows and Linux, GetUUID throws NotImplementedException, and
        // that exception propagates out of this method.
        var uuid = PlatformHelpers.GetUUID();
        // Plain string equality, so a difference in case or whitespace counts as a mismatch.
        if (license.UUID != uuid)
        {
            return new LicenseCheckInfo
            {
                Code = CheckState.BindError,
                Message = "UUID不匹配.",
                LicenseInfo = license
            };
        }

        // Both sides are fixed-width eight-digit yyyyMMdd strings, so comparing the strings orders
        // them by year, then month, then day. A license whose update date is earlier than
        // UpdateDate is rejected, and one with the same day passes.
        if (String.Compare(license.UpdateEnDateTime.ToString("yyyyMMdd"), UpdateDate) < 0)
        {
            return new LicenseCheckInfo
            {
                Code = CheckState.Error,
                Message = "当前试用许可不支持最新版本!",
                LicenseInfo = license
            };
        }

        // Only the local calendar day counts. A license whose expiration day is today formats to
        // the same eight digits as DateTime.Now, compares as 0 and passes; it fails from the next
        // day on.
        if (String.Compare(license.ExpirationDate.ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")) < 0)
        {
            return new LicenseCheckInfo
            {
                Code = CheckState.Error,
                Message = "软件试用期限已到.",
                LicenseInfo = license
            };
        }

        return new LicenseCheckInfo
        {
            Code = CheckState.Success,
            Message = "检测通过",
            LicenseInfo = license
        };
    }

    //如果需要绑定供使用者查询的信息放在这直接序列化
    public class RegInfo
    {
        public string? PluginId { get; set; }
        public string? UUID { get; set; }
    }

    public const string RegInfoFileName = "reginfo.json";

    /// <summary>
    /// 生成applogo注册所需要的信息
    /// </summary>
    /// <param name="pluginId"></param>
    /// <param name="uuid"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static void SaveRegInfo(string pluginId, string uuid, string? path = null)
    {
        // Only the id and UUID are written; nothing here is signed.
        var info = new RegInfo { PluginId = pluginId, UUID = uuid };
        var json = JsonSerializer.Serialize(info, new JsonSerializerOptions { WriteIndented = true });

        string fileName;
        // An empty path means the working directory with the default name. A trailing separator or
        // an existing directory means that directory plus the default name, and any other path is
        // taken as the file name itself. For example, "out/" becomes "out/reginfo.json" even when
        // out does not exist yet, while "out" with no such directory becomes a file named out.
        if (string.IsNullOrEmpty(path))
        {
            fileName = RegInfoFileName;
        }
        else if (path.EndsWith(Path.DirectorySeparatorChar.ToString()) || Directory.Exists(path) ||
                 path.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            fileName = Path.Combine(path, RegInfoFileName);
        }
        else
        {
            fileName = path;
        }

        var directoryName = Path.GetDirectoryName(fileName);
        // GetDirectoryName returns an empty string for a bare file name, so no directory is
        // created in that case.
        if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            Directory.CreateDirectory(directoryName);

        // Replaces any existing file with the same name.
        File.WriteAllText(fileName, json);
    }

    /// <summary>
    /// 生成LicenseApp的许可证明文件
    /// </summary>
    /// <param name="scope">权限,或对应操作</param>
    /// <param name="expirationDate">过期日期</param>
    /// <param name="updateEnDateTime">软件升级日期判断</param>
    /// <param name="pluginId"></param>
    /// <param name="uuId"></param>
    /// <param name="privateKey">私钥</param>
    /// <param name="outputPath"></param>
    /// <returns></returns>
    public static void GenerateLicenseFile(LicenseScopeEnum scope, DateTime expirationDate, DateTime updateEnDateTime,
        string pluginId, string uuId, string privateKey, string? outputPath = null)
    {
        //用指定的私钥对许可进行签名，校验时使用对应的公钥验证签名

        var license = new LicenseInfo
        {
            PluginId = pluginId,
            UUID = uuId,
            Scope = scope,
            ExpirationDate = expirationDate,
            UpdateEnDateTime = updateEnDateTime,
            Signature = null
        };
        // Sign builds its own copy with Signature null. The result is stored here so it is
        // serialized alongside the signed fields.
        license.Signature = LicenseCrypto.Sign(license, privateKey); // 使用管理员私钥签名

        // Indentation does not matter to checking, because Verify re-serializes the loaded fields
        // instead of hashing the file text.
        var json = JsonSerializer.Serialize(license, new JsonSerializerOptions { WriteIndented = true });

        string fileName;
        // Uses the same path rules as SaveRegInfo, with LicenseFileName as the default name.
        if (string.IsNullOrEmpty(outputPath))
        {
            fileName = LicenseFileName;
        }
        else if (outputPath.EndsWith(Path.DirectorySeparatorChar.ToString()) || Directory.Exists(outputPath) ||
                 outputPath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            fileName = Path.Combine(outputPath, LicenseFileName);
        }
        else
        {
            fileName = outputPath;
        }

        var directoryName = Path.GetDirectoryName(fileName);
        if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            Directory.CreateDirectory(directoryName);

        File.WriteAllText(fileName, json);
    }
}
