/*
 * Looks up text by key in a current culture that callers can change.
 */
using System.Globalization;

namespace JalvoZo.Base.i18nUnit.Localizer.Abstractions;

/// <summary>
/// 按键取当前语言的文本
/// </summary>
public interface ILocalizer
{
    string this[string key] { get; }

    CultureInfo CurrentCulture { get; set; }
}
