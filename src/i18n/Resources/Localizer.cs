/*
 * Localizer with no logic of its own; it forwards the given localization options unchanged to the
 * i18nLocalizer base constructor.
 */
using JalvoZo.Base.i18nUnit;
using JalvoZo.Base.i18nUnit.Options;
using System.Collections.Generic;

namespace JalvoZo.Base.i18n.Resources;

/// <summary>
/// 资源定位器；请使用双括号{{the content to be translated}}围绕文本，如果要输出源文件中的键或者值，请使用{{{key,value}}}
/// </summary>
public class Localizer : i18nLocalizer
{
    public Localizer(IEnumerable<LocalizationOptions> Options) : base(Options)
    {
    }
}
