// Stands in for CefSharp: Cef start-up and the global cookie manager, keeping cookies in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CefSharp
{
    public class CefSettings
    {
        public string CachePath { get; set; }
    }

    public static class Cef
    {
        private static readonly CookieManager cookieManager = new CookieManager();

        // No Chromium to start or stop here.
        public static bool Initialize(CefSettings settings)
        {
            return true;
        }

        public static void Shutdown()
        {
        }

        public static ICookieManager GetGlobalCookieManager()
        {
            return cookieManager;
        }
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public DateTime? Expires { get; set; }

        internal Cookie Copy()
        {
            return new Cookie { Name = Name, Value = Value, Domain = Domain, Expires = Expires };
        }
    }

    public interface ICookieVisitor : IDisposable
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public interface IDeleteCookiesCallback : IDisposable
    {
        void OnComplete(int numDeleted);
        bool IsDisposed { get; }
    }

    public interface ICompletionCallback
    {
    }

    public interface ISetCookieCallback
    {
    }

    public interface ICookieManager
    {
        bool SetCookie(string url, Cookie cookie, ISetCookieCallback callback);
        bool VisitUrlCookies(string url, bool includeHttpOnly, ICookieVisitor visitor);
        bool DeleteCookies(string url, string cookieName, IDeleteCookiesCallback callback);
        bool FlushStore(ICompletionCallback callback);
    }

    /// <summary>
    /// Cookies by domain and name; a domain starting with "." also matches its sub-hosts.
    /// </summary>
    internal class CookieManager : ICookieManager
    {
        private readonly List<Cookie> cookies = new List<Cookie>();

        private static bool Matches(Cookie cookie, string url)
        {
            var host = new Uri(url).Host;
            var domain = cookie.Domain;
            return domain.StartsWith(".") ? host == domain.Substring(1) || host.EndsWith(domain) : host == domain;
        }

        public bool SetCookie(string url, Cookie cookie, ISetCookieCallback callback)
        {
            var c = cookie.Copy();
            if (string.IsNullOrEmpty(c.Domain))
                c.Domain = new Uri(url).Host;
            lock (cookies)
            {
                cookies.RemoveAll(o => o.Domain == c.Domain && o.Name == c.Name);
                if (c.Expires == null || c.Expires > DateTime.Now)
                    cookies.Add(c);
            }
            return true;
        }

        public bool VisitUrlCookies(string url, bool includeHttpOnly, ICookieVisitor visitor)
        {
            List<Cookie> found;
            lock (cookies)
                found = cookies.Where(c => Matches(c, url)).ToList();
            using (visitor)
            {
                for (int i = 0; i < found.Count; i++)
                {
                    bool delete = false;
                    bool goOn = visitor.Visit(found[i].Copy(), i, found.Count, ref delete);
                    if (delete)
                        lock (cookies) cookies.Remove(found[i]);
                    if (!goOn)
                        break;
                }
            }
            return true;
        }

        public bool DeleteCookies(string url, string cookieName, IDeleteCookiesCallback callback)
        {
            int n;
            lock (cookies)
                n = cookies.RemoveAll(c => (string.IsNullOrEmpty(url) || Matches(c, url)) && (string.IsNullOrEmpty(cookieName) || c.Name == cookieName));
            if (callback != null)
            {
                using (callback)
                    callback.OnComplete(n);
            }
            return true;
        }

        public bool FlushStore(ICompletionCallback callback)
        {
            // Kept in memory only: nothing to write.
            return true;
        }
    }
}
