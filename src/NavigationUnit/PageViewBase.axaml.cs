/*
 * Gives views a common base: UserControlBase joins UserControl with the IPageView marker, and
 * PageViewBase adds markup loading through InitializeComponent.
 */
using Avalonia.Controls;
using JalvoZo.Base.NavigationUnit.Services;
using System.Diagnostics.CodeAnalysis;

namespace JalvoZo.Base.NavigationUnit;

/// <summary>
/// 所有的View应该使用此类型作为基类型
/// </summary>
[ExcludeFromCodeCoverage]
public partial class PageViewBase : UserControlBase
{
    public PageViewBase()
    {
        InitializeComponent();
    }
}
public class UserControlBase : UserControl,IPageView
{

}
