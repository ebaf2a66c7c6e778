/*
 * Declares the demo's two pages, each bound to its navigation key by the attribute.
 */
using JalvoZo.Base.Attributes;
using JalvoZo.Base.NavigationUnit;

namespace Demo.ViewModels;

[NavigationCommand("Demo.Home")]
public class HomePageViewModel : PageViewModelBase;

[NavigationCommand("Demo.About")]
public class AboutPageViewModel : PageViewModelBase;
