/*
 * Creates RSA key pairs, and signs and verifies LicenseInfo records. Sign and Verify both copy the
 * license with Signature cleared, serialize that copy to JSON, encode it as UTF-8 and use SHA-256
 * with PKCS#1 padding. Because both sides build the same bytes, a signature checks only when every
 * field matches and the public key pairs with the signing private key. Keys travel as Base64 text:
 * SubjectPublicKeyInfo for the public half and PKCS#8 for the private half.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace JalvoZo.Base.LicensesUnit;

public static class LicenseCrypto
{
    // 生成RSA密钥对
    public static void GenerateKeyPair(out string publicKey, out string privateKey)
    {
        using (var rsa = RSA.Create())
        {
            publicKey = Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());
            // The private key string must reach only the signer; the public key string is what
            // LicenseUtil.CheckInfo passes to Verify.
            privateKey = Convert.ToBase64String(rsa.ExportPkcs8PrivateKey());
        }
    }

    // 使用私钥对许可证签名
    public static string Sign(LicenseInfo license, string privateKey)
    {
        // 为避免序列计算的时候Signature影响计算值，这里重新编辑，并设置签名为空
        var tempLicense = new LicenseInfo
        {
            PluginId = license.PluginId,
            UUID = license.UUID,
            Scope = license.Scope,
            ExpirationDate = license.ExpirationDate,
            UpdateEnDateTime = license.UpdateEnDateTime,
            Signature = null
        };

        // Signature is serialized as null, so changing any other field changes these bytes and
        // breaks the signature.
        var dataString = JsonSerializer.Serialize(tempLicense);
        var data = Encoding.UTF8.GetBytes(dataString);

        using (var rsa = RSA.Create())
        {
            rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(privateKey), out _);
            var signature = rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Convert.ToBase64String(signature);
        }
    }

    // 使用公钥验证许可证签名
    /// <summary>
    ///  使用公钥验证许可证签名
    /// </summary>
    /// <param name="license"></param>
    /// <param name="publicKey"></param>
    /// <returns></returns>
    public static bool Verify(LicenseInfo license, string publicKey)
    {
        // An empty or missing signature fails at once, before any key import or Base64 decoding.
        if (string.IsNullOrEmpty(license.Signature))
            return false;
        // 为避免序列计算的时候Signature影响计算值，这里重新编辑，并设置签名为空
        var tempLicense = new LicenseInfo
        {
            PluginId = license.PluginId,
            UUID = license.UUID,
            Scope = license.Scope,
            ExpirationDate = license.ExpirationDate,
            UpdateEnDateTime = license.UpdateEnDateTime,
            Signature = null
        };
        var dataString = JsonSerializer.Serialize(tempLicense);
        var data = Encoding.UTF8.GetBytes(dataString);
        // Text that is not valid Base64 throws FormatException here instead of returning false.
        var signature = Convert.FromBase64String(license.Signature);
        using (var rsa = RSA.Create())
        {
            rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
            return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }
    }
}
