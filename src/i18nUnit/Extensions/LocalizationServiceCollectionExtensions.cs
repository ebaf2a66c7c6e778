/*
 * Registers localization with two singletons: a LocalizationOptions that is built lazily from the
 * given factory, and an ILocalizer.
 */
using JalvoZo.Base.Helpers;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;
using JalvoZo.Base.i18nUnit.Options;
using JalvoZo.Base.i18nUnit.Providers;
using Microsoft.Extensions.DependencyInjection;

namespace JalvoZo.Base.i18nUnit.Extensions;

/// <summary>
/// i18nUnit扩展方法类.
/// </summary>
public static class LocalizationServiceCollectionExtensions
{
    /// <summary>
    /// 注册国际化配置（由 TProvider 读取文本）和 ILocalizer.
    /// </summary>
    public static IServiceCollection AddLocalization<TProvider>(this IServiceCollection services, Func<LocalizationOptions> options)
        where TProvider : ILocalizationProvider, new()
    {
        // Each call adds another options registration, and the factory runs only when the
        // container first resolves it.
        services.AddSingleton(_ =>
        {
            var localizationOptions = options();
            // Replaces any Provider the factory set with a fresh TProvider.
            localizationOptions.Provider = new TProvider();
            return localizationOptions;
        });
        // Added only if no ILocalizer is registered yet, so repeated calls keep the first one.
        services.TryAddSingleton<ILocalizer, i18n.Resources.Localizer>();
        return services;
    }
}
