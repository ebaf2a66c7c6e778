/*
 * Picks a data template by key from AvailableTemplates, which XAML fills as the element content. A
 * MenuItemViewModel with at least one item gets "menu", and one with none gets "single". Match
 * accepts only MenuItemViewModel.
 */
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Metadata;
using JalvoZo.ViewModel;

namespace JalvoZo.Base.ConverterEx;

/// <summary>
/// 根据菜单项视图模型动态选择数据模板的选择器。
/// 有子项的菜单项使用名为 "menu" 的模板，没有子项的使用名为 "single" 的模板。
/// 
/// 提供字典型（Dictionary<string, IDataTemplate>）属性 AvailableTemplates，可在 XAML 中按名称配置多个候选模板。
/// </summary>
public class DynamicDataTemplateSelector : IDataTemplate
{
    public Control Build(object param)
    {
        // Any other param keeps this default.
        string currTmplName="menu";
        if(param is MenuItemViewModel m)
        {
            if(m.Items!=null && m.Items.Count>0)
            {
                currTmplName="menu";
            }
            else
            {
                currTmplName="single";
            }
        }
        
        // The dictionary indexer throws KeyNotFoundException when XAML never added the chosen key.
        // A null Items counts as empty.
        return AvailableTemplates[currTmplName].Build(param);
    }

    public bool Match(object data)
    {
        return data is MenuItemViewModel;
    }
    [Content]
    public Dictionary<string, IDataTemplate> AvailableTemplates { get; } = new Dictionary<string, IDataTemplate>();
}
