using Avalonia;
using Avalonia.Collections;
using CommunityToolkit.Mvvm.ComponentModel;
using JalvoZo.Base.Extensions;
using System;

namespace JalvoZo.Base.NavigationUnit;
/// <summary>
/// 在某些情况下，这个类将有助于设计师正确地显示你的视图。
/// </summary>
public class DesigntimeViewLocator
{
    /// <summary>
    /// The default view type to display when no view could be located.
    /// </summary>
    public static Type? FallbackViewType { get; set; }
    
    
    
    /// <summary>
    /// A public mutable static field that starts as an empty array, not null.
    /// </summary>
    public static Type[]? DC = [];
}
