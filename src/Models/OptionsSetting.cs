namespace JalvoZo.Base.Models;

/// <summary>
/// Both paths default to empty, never null, until they are set.
/// </summary>
public class OptionsSetting
{
    /// <summary>
    /// 输出目录对应的全路径
    /// </summary>
    public string OutputPath { get; set; } = string.Empty;


    /// <summary>
    /// 插件dll对应的全路径
    /// </summary>
    public string PluginPath { get; set; } = string.Empty;
}
