using Avalonia;
using Avalonia.Reactive;
using Avalonia.Xaml.Interactivity;
using Avalonia.Controls;

namespace JalvoZo.Base.ConverterEx;

/// <summary>
/// 这是支持 Avalonia 框架的“行为 (Behavior)”。
/// 它的主要作用是根据绑定的布尔值 (Value) 动态添加或移除控件的 StyleClass（也就是类名）。
/// 
/// 主要特点：
/// 
/// 扩展了 Behavior<Control>
/// 这是 Avalonia 中扩展控件行为的方式，允许在不改动控件本身的情况下修改其样式状态。
/// 
/// 有三个属性：
/// 
/// Value (bool)
/// 要观察的布尔值
/// 
/// ClassTrue (string)
/// 当 Value = true 时应用的类名
/// 
/// ClassFalse (string)
/// 当 Value = false 时应用的类名
/// 
/// 响应绑定变化：
/// 通过订阅 StyledProperty 的 Observable，监听 Value 值的变化，并动态修改绑定控件（AssociatedObject）的 Classes 集合。
/// 
/// 本文件作用：
/// 它适合应用于需要基于布尔值动态切换样式类（而不是直接设置样式属性）的场景，比如主题切换、状态高亮等。
/// 
/// 总结：
/// 这段代码的价值在于提供一个“样式行为扩展”，允许在 XAML 中通过绑定 Boolean 去修改样式类，而不需要编写额外逻辑。
/// </summary>
public class BooleanToClassBindingBehavior : Behavior<Control>
{
    public static readonly StyledProperty<bool> ValueProperty =
        AvaloniaProperty.Register<BooleanToClassBindingBehavior, bool>(
            nameof(Value));

    public static readonly StyledProperty<string?> ClassTrueProperty =
        AvaloniaProperty.Register<BooleanToClassBindingBehavior, string?>(
            nameof(ClassTrue));

    public static readonly StyledProperty<string?> ClassFalseProperty =
        AvaloniaProperty.Register<BooleanToClassBindingBehavior, string?>(
            nameof(ClassFalse));

    /// <summary>
    /// 布尔型绑定的数值
    /// </summary>
    public bool Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// 获取或设置当绑定的布尔型数值为True时要添加的类
    /// </summary>
    public string? ClassTrue
    {
        get => GetValue(ClassTrueProperty);
        set => SetValue(ClassTrueProperty, value);
    }

    /// <summary>
    /// 获取或设置当绑定的布尔型数值为False时要添加的类
    /// </summary>
    public string? ClassFalse
    {
        get => GetValue(ClassFalseProperty);
        set => SetValue(ClassFalseProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        UpdateClasses();

        // Only Value is observed; changing ClassTrue or ClassFalse alone doesn't reapply classes
        // until Value changes again.
        this.GetObservable(ValueProperty)
            .Subscribe(new AnonymousObserver<bool>(_ =>
            {
                UpdateClasses();
            }));
    }

    private void UpdateClasses()
    {
        // Nothing to update while the behavior is not attached to a control.
        if (AssociatedObject is null) return;

        // Both are removed first so only one of the two classes is ever present; a matching class
        // added elsewhere is removed too. An unset name is skipped, as Classes.Remove takes no null.
        if (ClassTrue is not null) AssociatedObject.Classes.Remove(ClassTrue);
        if (ClassFalse is not null) AssociatedObject.Classes.Remove(ClassFalse);

        if (Value)
        {
            // Null, empty or whitespace names add nothing, so either side may be left unset.
            if (!string.IsNullOrWhiteSpace(ClassTrue))
                AssociatedObject.Classes.Add(ClassTrue);
        }
        else
        {
            if (!string.IsNullOrWhiteSpace(ClassFalse))
                AssociatedObject.Classes.Add(ClassFalse);
        }
    }
}
