/*
 * Carries the cultures a text source supports, its default and initial cultures, and the provider
 * that reads its texts. The Avalonia subclass adds the resource path used to build asset URIs. The
 * cultures are fixed at construction, and only Provider can be set later.
 */
using System.Globalization;
using JalvoZo.Base.i18nUnit.Providers;

namespace JalvoZo.Base.i18nUnit.Options;

/// <summary>
/// 国际化配置：支持的语言、默认语言、当前语言，以及读取文本的提供程序
/// </summary>
public class LocalizationOptions(IList<CultureInfo> supportedCultures, CultureInfo defaultCulture, CultureInfo currentCulture)
{
    public IList<CultureInfo> SupportedCultures { get; } = supportedCultures;

    public CultureInfo DefaultCulture { get; } = defaultCulture;

    public CultureInfo CurrentCulture { get; } = currentCulture;

    /// <summary>
    /// Null until set; AddLocalization fills it with a new provider.
    /// </summary>
    public ILocalizationProvider? Provider { get; set; }
}

/// <summary>
/// 从 Avalonia 资源（avares://{ResourcePath}/{culture}.json）读取文本的配置
/// </summary>
public class AvaloniaLocalizationOptions(IList<CultureInfo> supportedCultures, CultureInfo defaultCulture, CultureInfo currentCulture, string resourcePath)
    : LocalizationOptions(supportedCultures, defaultCulture, currentCulture)
{
    public string ResourcePath { get; } = resourcePath;
}
