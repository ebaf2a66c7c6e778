/*
 * Code-behind of the Home page; the constructor loads its XAML.
 */
using JalvoZo.Base.NavigationUnit;

namespace Demo.Views;

public partial class HomePageView : PageViewBase
{
    public HomePageView()
    {
        InitializeComponent();
    }
}
