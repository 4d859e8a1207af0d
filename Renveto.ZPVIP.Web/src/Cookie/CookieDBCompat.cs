/*
 * Saves and restores CefSharp browser cookies through ZPCache. Store(url, action) visits the url's
 * cookies with a CookieFullVisitor, whose grouped results go to a StoreActionFactory action.
 * Store(dict) turns a domain-to-cookies map into JSON, AES-encrypts it and writes it under
 * STORE_KEY. Restore reverses that path, setting each saved cookie in the global cookie manager
 * and flushing the store. Delete removes named cookies, and its callback then flushes and stores
 * the url's cookies again, passing the caller's action along that path.
 */
using System;
using System.Collections.Generic;
using CefSharp;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Store;

namespace Renveto.ZPVIP.Web.Cookie
{
    public class CookieDBCompat
    {
        const string AES_KEY = "REPLACE_WITH_AES_KEY";
        const string STORE_KEY = "web_install_id";
        /// <summary>
        /// 初始化解密并填充
        /// </summary>
        public static void Restore()
        {
            // A null or empty entry ends the restore with no cookies set.
            string content = ZPCache.Value(STORE_KEY);
            if (string.IsNullOrEmpty(content))
                return;

            string decrypt = Encryption.AesDecrypt(content, AES_KEY);
            // Keys are cookie domains as grouped by CookieFullVisitor; a null result from
            // deserializing ends the restore.
            Dictionary<string, List<CefSharp.Cookie>> dict = JsonUtils.ToObject<Dictionary<string, List<CefSharp.Cookie>>>(decrypt);
            if (dict == null)
                return;

            ICookieManager cookieManager = Cef.GetGlobalCookieManager();
            foreach (var kvp in dict)
            {
                var cookies = kvp.Value;
                foreach (var cookie in cookies)
                {
                    // A host-only cookie's domain is the host itself, with no leading dot.
                    string domain = cookie.Domain.StartsWith(".") ? "https://www" + cookie.Domain : "https://" + cookie.Domain;
                    cookieManager.SetCookie(domain, cookie, null);
                }
            }

            // Flushes the cookies just set to the cookie store so they persist.
            cookieManager.FlushStore(null);
        }


        public static void Store(string url)
        {
            Store(url, null);
        }
        /// <summary>
        /// 对主站 visit page 缓存
        /// </summary>
        /// <param name="url"></param>
        /// <param name="action"></param>
        public static void Store(string url, Action action)
        {
            Visit(url, new StoreActionFactory(action).Action);
        }

        /// <summary>
        /// 加密并存储
        /// </summary>
        /// <param name="dict"></param>
        public static void Store(Dictionary<string, List<CefSharp.Cookie>> dict)
        {
            string json = JsonUtils.ToJson(dict);
            // Replaces whatever was stored under STORE_KEY with this whole snapshot.
            ZPCache.Insert(STORE_KEY, Encryption.AesEncrypt(json, AES_KEY));
        }

        public static void Delete(string url, string name, Action action)
        {
            // The callback stores the url's cookies again once deletion is done, so the saved
            // snapshot no longer holds the deleted name.
            bool deleted = Cef.GetGlobalCookieManager().DeleteCookies(url, name, new DeleteCookiesCallback(url, action));
            Console.WriteLine("DeleteCookies: " + deleted);
        }

        public static void Visit(string url, Action<Dictionary<string, List<CefSharp.Cookie>>, Dictionary<string, Dictionary<string, CefSharp.Cookie>>> action)
        {
            // Passes false for contentSession, so only cookies with an expiry date reach the lists
            // that get stored; session cookies are left out of them.
            Cef.GetGlobalCookieManager().VisitUrlCookies(url, true, new CookieFullVisitor(action, false));
        }
    }

    class DeleteCookiesCallback : IDeleteCookiesCallback
    {
        readonly string url;
        readonly Action action;

        public DeleteCookiesCallback(string url, Action action)
        {
            this.url = url;
            this.action = action;
        }

        /// <summary>
        /// Storing happens here in Dispose, not in OnComplete, and only after the cookie store is
        /// flushed.
        /// </summary>
        public void Dispose()
        {
            Cef.GetGlobalCookieManager().FlushStore(null);
            CookieDBCompat.Store(url, action);
        }

        public void OnComplete(int numDeleted)
        {
        }
        public bool IsDisposed { get; }
    }

    class DelActionFactory
    {
        private readonly Action action;
        private readonly string name;
        private readonly string url;

        public DelActionFactory(string url, string name, Action action)
        {
            this.url = url;
            this.name = name;
            this.action = action;
        }

        /// <summary>
        /// For each domain holding a cookie called name, sets its value to empty and clears its
        /// expiry, then sets it back under url. With no expiry it becomes a session cookie, which
        /// the following Store visit leaves out of the saved lists.
        /// </summary>
        public void Action(Dictionary<string, List<CefSharp.Cookie>> listCookie, Dictionary<string, Dictionary<string, CefSharp.Cookie>> dictCookie)
        {
            foreach (var kvp in dictCookie)
            {
                var simpleDict = kvp.Value;
                if (simpleDict.ContainsKey(name))
                {
                    var cookie = simpleDict[name];
                    cookie.Value = "";
                    cookie.Expires = null;
                    Cef.GetGlobalCookieManager().SetCookie(url, cookie, null);
                }
            }

            CookieDBCompat.Store(url, action);
        }
    }
}
