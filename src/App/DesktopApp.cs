using Microsoft.Extensions.Configuration;

namespace JalvoZo.Base.App;

/// <summary>
/// Holds what AppEx.InitApp built; AppEx's accessors read it.
/// </summary>
public static class DesktopApp
{
    public static IServiceProvider? ServiceProvider { get; set; }

    public static IConfiguration? Configuration { get; set; }
}
