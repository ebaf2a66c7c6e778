/*
 * Adds a singleton unless the same service and implementation pair is already registered, and
 * returns the collection for chaining.
 */
using Microsoft.Extensions.DependencyInjection;

namespace JalvoZo.Base.Helpers;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// 扩展方法：尝试注册单例服务，如果相同的服务及实现已注册则不重复注册。
    /// </summary>
    public static IServiceCollection TryAddSingleton<TService, TImplementation>(this IServiceCollection services)
        where TService : class
        where TImplementation : class, TService
    {
        // Descriptors registered by factory or instance have a null ImplementationType, so they
        // never match.
        if (!services.Any(s => s.ServiceType == typeof(TService) && s.ImplementationType == typeof(TImplementation)))
        {
            services.AddSingleton<TService, TImplementation>();
        }

        return services;
    }
}
