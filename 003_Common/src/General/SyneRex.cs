/*
 * Reads, sets and expires one configured cookie, with its name and domain taken from app settings.
 * Every write uses the configured domain, SameSite None and Secure, so a deleting write matches
 * the cookie it replaces.
 */
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Web;

namespace Common.General
{
  public static class SyneRex
  {
    public static string Name { get; } = Config.GetAppSetting<string>("cookieName", "JalteNor");
    private static readonly string domain = Config.GetAppSetting<string>("cookieDomain", ".valtato.com");

    /// <summary>
    /// Removing the cookie from the request hides it from later reads in the same request. An empty
    /// value with an expiry ten days in the past makes the browser drop it.
    /// </summary>
    public static void Destroy(HttpRequestBase request, HttpResponseBase response)
    {
      HttpCookie cookie = request.Cookies.Get(Name) ?? new HttpCookie(Name);
      request.Cookies.Remove(Name);

      cookie.Expires = System.DateTime.Now.AddDays(-10);
      cookie.Value = null;
      cookie.Domain = domain;
      cookie.SameSite = SameSiteMode.None;
      cookie.Secure = true;
      response.SetCookie(cookie);
    }

    public static void SetCookie(HttpResponseBase response, string value, string cookieName = "")
    {
      if (string.IsNullOrEmpty(cookieName))
        cookieName = Name;

      HttpCookie cookie = new HttpCookie(cookieName, value) { Domain = domain, SameSite = SameSiteMode.None, Secure = true };
      response.SetCookie(cookie);
    }

    public static string ID(HttpRequestBase request)
    {
      if (request == null || request.Cookies == null || request.Cookies.Get(Name) == null)
        return null;
      else
        return request.Cookies.Get(Name).Value.ToString() ?? "";
    }

    /// <summary>
    /// Looks the name up case-insensitively in AllKeys before using the indexer, and returns null
    /// when it is absent.
    /// </summary>
    public static HttpCookie Get(HttpResponse response)
    {
      if (response == null || response.Cookies == null)
        return null;
      else
        return response.Cookies.AllKeys.Contains(Name, System.StringComparer.OrdinalIgnoreCase) ? response.Cookies[Name] : null;
    }

    /// <summary>
    /// Reads the first Cookie header that contains Name; returns null when there is none.
    /// </summary>
    public static string ID(HttpRequestMessage request)
    {
      CookieHeaderValue cookie = request.Headers.GetCookies(Name).FirstOrDefault();
      if (cookie == null || cookie[Name] == null)
        return null;
      else
        return cookie[Name].Value;
    }
  }
}
