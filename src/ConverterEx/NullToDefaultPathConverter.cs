/*
 * Supplies icon path data for a binding. A non-empty string or a StreamGeometry passes through
 * unchanged, and anything else yields the converter parameter or, without one, a geometry parsed
 * from the built-in default path.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace JalvoZo.Base.ConverterEx;

public class NullToDefaultPathConverter : IValueConverter
{
    private const string defaultIcon = "M0 1024 0 0 1024 0 1024 716.8 716.8 1024 0 1024Z";

    public object? Convert(
        object? value, Type? targetType,
        object? parameter, CultureInfo? culture)
    {
        if (value is string pathData && !string.IsNullOrEmpty(pathData))
            return pathData;
        if (value is StreamGeometry path)
            return path;

        return parameter ?? StreamGeometry.Parse(defaultIcon);
    }

    /// <summary>
    /// One-way only.
    /// </summary>
    public object? ConvertBack(
        object? value, Type? targetType,
        object? parameter, CultureInfo? culture)
        => null;
}
