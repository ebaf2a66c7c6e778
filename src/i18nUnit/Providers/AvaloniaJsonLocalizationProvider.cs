using System.Globalization;
using System.Text.Json;
using Avalonia.Platform;
using JalvoZo.Base.i18nUnit.Options;

namespace JalvoZo.Base.i18nUnit.Providers;

/// <summary>
/// 读取某一语言的全部文本
/// </summary>
public interface ILocalizationProvider
{
    IReadOnlyDictionary<string, string> GetTexts(LocalizationOptions options, CultureInfo culture);
}

/// <summary>
/// Reads avares://{ResourcePath}/{culture name}.json, a flat JSON object of key to text, once for
/// each culture. A missing file gives no texts.
/// </summary>
public class AvaloniaJsonLocalizationProvider : ILocalizationProvider
{
    private readonly Dictionary<string, IReadOnlyDictionary<string, string>> _texts = new();

    public IReadOnlyDictionary<string, string> GetTexts(LocalizationOptions options, CultureInfo culture)
    {
        if (!_texts.TryGetValue(culture.Name, out var texts))
        {
            var uri = new Uri($"avares://{(options as AvaloniaLocalizationOptions)?.ResourcePath}/{culture.Name}.json");
            texts = new Dictionary<string, string>();
            if (AssetLoader.Exists(uri))
            {
                using var stream = AssetLoader.Open(uri);
                texts = JsonSerializer.Deserialize<Dictionary<string, string>>(stream) ?? texts;
            }
            _texts[culture.Name] = texts;
        }
        return texts;
    }
}
