/*
 * Navigator contract that raises PropertyChanged, so bindings follow CurrentPage as navigation
 * changes it.
 */
using System.ComponentModel;

namespace JalvoZo.Base.NavigationUnit;

/// <summary>
/// 页面导航器
/// </summary>
public interface IViewNavigator : INotifyPropertyChanged
{
  PageViewModelBase? CurrentPage { get; }

  void NavigateTo(NavigateParams para);

  void SetCurrentPage(PageViewModelBase page);
}
