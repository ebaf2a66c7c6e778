/*
 * Window whose content is defined by its paired Avalonia XAML markup.
 */
using Avalonia.Controls;

namespace JalvoZo.Base.LicensesUnit;

public partial class LicenseWindow : Window
{
    public LicenseWindow()
    {
        // Builds the controls declared in that markup.
        this.InitializeComponent(true);
    }
}
