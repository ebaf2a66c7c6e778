/*
 * Tags a class with a navigation key, set once by the constructor and read back through Key; one
 * per class, not inherited.
 */
namespace JalvoZo.Base.Attributes;

/// <summary>
/// 标记这个类为导航命令类，（定义导航Key,需要配合<see cref="AutoRegisterNavigationCommandAttribute"/>特性，在应用程序集中的类配合该特性定义为导航命令)
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class NavigationCommandAttribute : Attribute
{
    public string Key { get; }

    /// <param name="key">导航页面的唯一键名</param>
    public NavigationCommandAttribute(string key)
    {
        Key = key;
    }
}
