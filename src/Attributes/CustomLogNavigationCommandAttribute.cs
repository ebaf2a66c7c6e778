/*
 * Tags a class with a single string key, fixed when the attribute is constructed.
 */
using System;

namespace JalvoZo.Base.Attributes
{
    /// <summary>
    /// One per class, and subclasses do not inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class CustomLogNavigationCommandAttribute(string key) : Attribute
    {
        public string Key { get; } = key;
    }
}
