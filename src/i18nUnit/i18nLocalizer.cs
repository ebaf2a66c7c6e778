using System.Globalization;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;
using JalvoZo.Base.i18nUnit.Options;

namespace JalvoZo.Base.i18nUnit;

/// <summary>
/// Texts of the current culture, else of the default culture, else the key itself.
/// </summary>
public class i18nLocalizer : ILocalizer
{
    private readonly List<LocalizationOptions> _options;
    private CultureInfo _currentCulture = CultureInfo.InvariantCulture;

    public i18nLocalizer(IEnumerable<LocalizationOptions> options)
    {
        _options = options.ToList();
        CurrentCulture = _options.FirstOrDefault()?.CurrentCulture ?? CultureInfo.CurrentCulture;
    }

    public CultureInfo CurrentCulture
    {
        get => _currentCulture;
        // A culture that is not among the supported ones counts as the default culture.
        set => _currentCulture = _options.Count == 0 || _options.Any(o => o.SupportedCultures.Contains(value))
            ? value
            : _options[0].DefaultCulture;
    }

    public string this[string key] =>
        _options.Select(o => Text(o, CurrentCulture, key)).FirstOrDefault(t => t != null)
        ?? _options.Select(o => Text(o, o.DefaultCulture, key)).FirstOrDefault(t => t != null)
        ?? key;

    private static string? Text(LocalizationOptions options, CultureInfo culture, string key) =>
        options.Provider?.GetTexts(options, culture).GetValueOrDefault(key);
}
