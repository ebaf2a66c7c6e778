/*
 * Code-behind of the main window; the constructor loads its XAML.
 */
using Avalonia.Controls;

namespace Demo.Views;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
