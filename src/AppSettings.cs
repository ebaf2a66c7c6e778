using Microsoft.Extensions.Configuration;

namespace JalvoZo.Base
{
  public class AppSettings
  {

    /// <summary>
    /// Static, so each new AppSettings replaces the configuration that every static method reads.
    /// Until one is constructed, Configuration is null.
    /// </summary>
    private static IConfiguration? Configuration { get; set; }
    public AppSettings(IConfiguration configuration)
    {
      Configuration = configuration;
    }
    /// <summary>
    /// 取得相關區段裡的設定
    /// </summary>
    /// <param name="sections">區段數組</param>
    /// <returns></returns>
    public static string App(params string[] sections)
    {
      // Sections are joined with ':', so App("Mail", "Host") reads key "Mail:Host". Any exception
      // is written to the console and "" is returned.
      try
      {
        if (sections.Any())
        {
          return Configuration[string.Join(":", sections)];
        }
      }
      catch (System.Exception e)
      {
        Console.WriteLine(e.Message);
      }
      return "";
    }
    public static List<T> App<T>(params string[] sections)
    {
      List<T> list = new();
      try
      {
        if (Configuration != null && sections.Any())
        {
          // Bind fills the list in place. On failure, whatever was bound so far is returned
          // instead of an exception.
          Configuration.Bind(string.Join(":", sections), list);
        }
      }
      catch
      {
        return list;
      }
      return list;
    }

    public static T Bind<T>(string key, T t)
    {
      Configuration.Bind(key, t);
      return t;
    }

    /// <summary>
    /// 取得上層節點資料
    /// 意義：相當於 .netCore Configuration current[key]
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    public static T GetAppConfig<T>(string key, T defaultValue = default(T))
    {
      var raw = Configuration[key];
      if (raw == null) return defaultValue;
      // A value that cannot convert to T, such as "abc" for int, throws here. Only a missing key
      // falls back to defaultValue.
      T val = (T)Convert.ChangeType(raw, typeof(T));
      return val == null ? defaultValue : val;
    }

    /// <summary>
    /// 傳入 "Appsettings.Json"內的節點，並回傳Value.
    /// 注意：回傳值為"字串"，若不為單純字串時，請使用相應的函式 T=> <see cref="Get" />
    /// </summary>
    /// <param name="key">calsseName.PropertyName:subProperty...</param>
    /// <returns></returns>
    /// <example>Appsettings.MailSettings=>Appsettings.GetConfig("MailSettings")</example>
    public static string GetConfig(string key)
    {
      return Configuration[key];
    }
    /// <summary>
    /// 依據傳入類別的欄位值 與 對應的節點內容，產生相對的類Type
    /// <para>
    /// 使用方式：Appsettings.Json 內必須有此類別名稱的節點，其子內容的Key內容須為同名欄位
    /// </para>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key">"Appsettings.Json" 內的全名稱節點</param>
    /// <returns></returns>
    public static T Get<T>(string key)
    {
      return Configuration.GetSection(key).Get<T>();
    }
  }
}
