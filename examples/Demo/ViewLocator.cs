/*
 * Data template that hands view building and template matching to AppEx helpers, passing
 * PageViewModelBase as the type for matching.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using JalvoZo.Base.App;
using JalvoZo.Base.NavigationUnit;

namespace Demo;

/// <summary>
/// Finds Demo.Views.XView for Demo.ViewModels.XViewModel.
/// </summary>
public class ViewLocator : IDataTemplate
{
    public Control? Build(object? data) => AppEx.ViewLocatorBuild(data);

    public bool Match(object? data) => AppEx.ViewLocatorMatch<PageViewModelBase>(data);
}
