/*
 * Reports which OS the process runs on and reads a machine identifier by running shell commands.
 * GetUUID picks the Windows or Linux reader. The Windows reader runs wmic through cmd.exe, falls
 * back to PowerShell when that yields nothing, and caches a non-blank result in a static field.
 * The Linux reader runs cat on /etc/machine-id through bash on every call. LicenseUtil.CheckInfo
 * compares the returned value with the UUID bound in a license.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace JalvoZo.Base.LicensesUnit;

public class PlatformHelpers
{
    /// <summary>
    /// Guards writes to the cached UUID.
    /// </summary>
    private static readonly object lockObject = new();

    /// <summary>
    /// 获取机器码
    /// </summary>
    private static string UUID = string.Empty;

    /// <summary>
    ///     功能描述:获取当前平台的UUID
    /// </summary>
    public static string GetUUID()
    {
        return IsWindows() ? GetWindowsUUID() :                 
            IsLinux() ? GetLinuxUUID() : throw new NotImplementedException("未实现当前平台获取 UUID 的方法");
    }

    /// <summary>
    ///     功能描述:获取Windows版本的UUID
    /// </summary>
    public static string GetWindowsUUID()
    {
        // A blank cache means the lookup runs again, so on a machine where both commands return
        // nothing they are repeated on every call.
        if (string.IsNullOrWhiteSpace(UUID))
        {
            var p = new Process();
            var info = new ProcessStartInfo();
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.FileName = "cmd.exe";
            info.Arguments = "/C wmic csproduct get UUID";
            p.StartInfo = info;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.Start();
            p.WaitForExit();
            var uuid = p.StandardOutput.ReadToEnd();
            // The alternation strips the header word with its trailing whitespace, then every
            // other whitespace character. For example, "UUID  \r\n1234-AB  \r\n" becomes
            // "1234-AB".
            uuid = Regex.Replace(uuid, "\\s|(UUID\\s+)", "");
            p.WaitForExit();
            // Falls back to PowerShell when wmic printed nothing but its header, or nothing at
            // all.
            if (string.IsNullOrWhiteSpace(uuid))
            {
                try
                {
                    //Windows 11的系统执行wmic命令可能会受限制或找不到
                    var command = "powershell.exe -Command \"(Get-WmiObject Win32_ComputerSystemProduct).UUID\"";
                    var startInfo = new ProcessStartInfo
                    {
                        FileName = "cmd.exe",
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        Arguments = $"/c {command}"
                    };

                    using (var processedLocal = new Process())
                    {
                        processedLocal.StartInfo = startInfo;
                        processedLocal.Start();

                        // Trim removes the surrounding newline, but inner whitespace is not
                        // stripped as it is for wmic output.
                        uuid = processedLocal.StandardOutput.ReadToEnd().Trim();
                        processedLocal.WaitForExit();
                    }
                }
                catch (Exception ex)
                {
                    // The error is only printed, and the empty result from the wmic step is what
                    // gets returned and stored.
                    Console.WriteLine("Error: " + ex.Message);
                }
            }

            // Stores whichever result the steps above produced, even an empty one.
            lock (lockObject)
            {
                //如果系统执行wmic命令有问题那就使用powershell命令 
                UUID = uuid;
            }

            return uuid;
        }

        return UUID;
    }

    /// <summary>
    ///     功能描述:获取Linux版本的UUID
    /// </summary>
    public static string GetLinuxUUID()
    {
        var cmd = "cat /etc/machine-id";
        var result = RunBash(cmd)?.Trim();
        // Removes every whitespace character, including the newline that cat prints after the id.
        result = Regex.Replace(result, @"\s*", "");
        return result;
    }

    /// <summary>
    /// Starts bash, writes the command followed by exit to its standard input, and returns
    /// everything printed to standard output, decoded as UTF-8.
    /// </summary>
    private static string RunBash(string cmd)
    {
        var p = new Process();
        p.StartInfo.FileName = "bash";
        p.StartInfo.CreateNoWindow = true;
        p.StartInfo.UseShellExecute = false;
        p.StartInfo.RedirectStandardInput = true;
        p.StartInfo.RedirectStandardOutput = true;
        p.StartInfo.RedirectStandardError = true;
        //设置输出输出的编码  
        p.StartInfo.StandardErrorEncoding = Encoding.UTF8;
        p.StartInfo.StandardOutputEncoding = Encoding.UTF8;
        p.Start();
        p.StandardInput.WriteLine(cmd);
        p.StandardInput.WriteLine("exit");
        p.StandardInput.AutoFlush = true;
        //输出获得的结果信息  
        var outStr = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        p.Close();
        return outStr;
    }

    public static bool IsLinux()
    {
        return RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
    }

    /// <summary>
    /// GetUUID does not consult this, so macOS reaches the NotImplementedException branch.
    /// </summary>
    public static bool IsOsx()
    {
        return RuntimeInformation.IsOSPlatform(OSPlatform.OSX);
    }

    public static bool IsWindows()
    {
        return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
    }
}
