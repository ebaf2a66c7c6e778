/*
 * Code-behind for the license window; its constructor loads the markup through
 * InitializeComponent.
 */
using Avalonia.Controls;
using System.Diagnostics.CodeAnalysis;

namespace JalvoZo.Base.LicensesUnit;

/// <summary>
///     为授权使用的窗口
/// </summary>
[ExcludeFromCodeCoverage]
public partial class LicenseWindow : Window
{
    public LicenseWindow()
    {
        InitializeComponent();
    }
}
