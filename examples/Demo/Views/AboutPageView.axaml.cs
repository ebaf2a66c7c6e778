/*
 * Code-behind of the About page; the constructor loads its XAML.
 */
using JalvoZo.Base.NavigationUnit;

namespace Demo.Views;

public partial class AboutPageView : PageViewBase
{
    public AboutPageView()
    {
        InitializeComponent();
    }
}
