/*
 * Gathers the cookies CefSharp visits into two maps keyed by cookie domain and hands both to the
 * caller's action only when Dispose is called, not once per cookie. The full map holds a list per
 * domain: it takes every cookie when contentSession is true and only cookies with an Expires value
 * otherwise. The simple map holds one cookie per name per domain, whatever their expiry.
 */
using CefSharp;
using System;
using System.Collections.Generic;

namespace Renveto.ZPVIP.Web.Cookie
{
    public class CookieFullVisitor : ICookieVisitor
    {
        Dictionary<string, List<CefSharp.Cookie>> cookieFullDict = new Dictionary<string, List<CefSharp.Cookie>>();
        Dictionary<string, Dictionary<string, CefSharp.Cookie>> cookieSimpleDict = new Dictionary<string, Dictionary<string, CefSharp.Cookie>>();
        readonly bool contentSession;

        event Action<Dictionary<string, List<CefSharp.Cookie>>, Dictionary<string, Dictionary<string, CefSharp.Cookie>>> SendCookie;

        public CookieFullVisitor(Action<Dictionary<string, List<CefSharp.Cookie>>, Dictionary<string, Dictionary<string, CefSharp.Cookie>>> action, bool contentSession)
        {
            this.contentSession = contentSession;
            this.SendCookie += action;
        }

        public void Dispose()
        {
            if (SendCookie != null)
            {
                // Both maps are passed as held, so the action receives the very instances this
                // visitor filled.
                SendCookie(cookieFullDict, cookieSimpleDict);
            }
        }

        public bool Visit(CefSharp.Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            // Keeps each visited cookie, and returning true continues the visit through all of
            // them.
            deleteCookie = false;
            var domain = cookie.Domain;
            AddToFull(cookie, domain);
            AddToSimple(cookie, domain);
            return true;
        }

        private void AddToFull(CefSharp.Cookie cookie, string domain)
        {
            List<CefSharp.Cookie> cookies;
            if (cookieFullDict.ContainsKey(domain))
            {
                cookies = cookieFullDict[domain];
            }
            else
            {
                cookies = new List<CefSharp.Cookie>();
                cookieFullDict.Add(domain, cookies);
            }

            // The domain's list is created before filtering, so a domain whose cookies all lack
            // Expires still appears with an empty list.
            if (contentSession)
                cookies.Add(cookie);
            else if (cookie.Expires.HasValue)
                cookies.Add(cookie);
        }

        private void AddToSimple(CefSharp.Cookie cookie, string domain)
        {
            Dictionary<string, CefSharp.Cookie> simple;
            if (cookieSimpleDict.ContainsKey(domain))
            {
                simple = cookieSimpleDict[domain];
            }
            else
            {
                simple = new Dictionary<string, CefSharp.Cookie>();
                cookieSimpleDict.Add(domain, simple);
            }

            // When a name repeats within one domain, the first cookie is kept and the later one is
            // only logged.
            if (simple.ContainsKey(cookie.Name))
                Console.WriteLine("重复的Cookie: " + cookie.Name + " - value: " + cookie.Value + " -vs- " + simple[cookie.Name]);
            else
                simple.Add(cookie.Name, cookie);
        }
    }
}
