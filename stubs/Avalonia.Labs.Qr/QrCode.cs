// Stand-in for the QrCode control of Avalonia.Labs.Qr, which no registry here serves: only the
// Data property that LicenseWindow.axaml binds. The code itself is computed by QRCoder.
using Avalonia.Controls;
using Avalonia.Media;
using QRCoder;

namespace Avalonia.Labs.Qr;

/// <summary>
/// Draws the QR code of <see cref="Data"/> in black modules, scaled to the control's size.
/// </summary>
public class QrCode : Control
{
    public static readonly StyledProperty<string?> DataProperty =
        AvaloniaProperty.Register<QrCode, string?>(nameof(Data));

    static QrCode()
    {
        AffectsRender<QrCode>(DataProperty);
    }

    public string? Data
    {
        get => GetValue(DataProperty);
        set => SetValue(DataProperty, value);
    }

    public override void Render(DrawingContext context)
    {
        context.FillRectangle(Brushes.White, new Rect(Bounds.Size));
        if (string.IsNullOrEmpty(Data))
            return;

        using var generator = new QRCodeGenerator();
        using var code = generator.CreateQrCode(Data, QRCodeGenerator.ECCLevel.M);
        var modules = code.ModuleMatrix;
        var size = Math.Min(Bounds.Width, Bounds.Height) / modules.Count;
        for (var y = 0; y < modules.Count; y++)
        for (var x = 0; x < modules[y].Length; x++)
        {
            if (modules[y][x])
                context.FillRectangle(Brushes.Black, new Rect(x * size, y * size, size, size));
        }
    }
}
