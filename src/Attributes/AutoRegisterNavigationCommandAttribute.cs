namespace JalvoZo.Base.Attributes;

/// <summary>
/// 标记这个应用程序集中的类，以便自动注册为导航命令
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public sealed class AutoRegisterNavigationCommandAttribute : Attribute
{
}
