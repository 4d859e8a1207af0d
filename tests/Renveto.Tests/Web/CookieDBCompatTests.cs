using System;
using System.Collections.Generic;
using System.IO;
using CefSharp;
using Renveto.ZPVIP.Store;
using Renveto.ZPVIP.Web.Cookie;
using Xunit;

namespace Renveto.Tests.Web
{
    public class CookieDBCompatTests
    {
        private const string Url = "https://login.web.example";

        public CookieDBCompatTests()
        {
            Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            Cef.GetGlobalCookieManager().DeleteCookies(Url, null, null);
        }

        private static Dictionary<string, string> Cookies()
        {
            var found = new Dictionary<string, string>();
            CookieDBCompat.Visit(Url, (full, simple) =>
            {
                foreach (var domain in simple.Values)
                    foreach (var c in domain.Values)
                        found[c.Name] = c.Value;
            });
            return found;
        }

        private static void SetCookie(string name, string value, DateTime? expires)
        {
            Cef.GetGlobalCookieManager().SetCookie(Url, new Cookie { Name = name, Value = value, Domain = ".web.example", Expires = expires }, null);
        }

        [Fact]
        public void Store_ThenRestore_BringsBackTheLastingCookiesFromTheEncryptedStore()
        {
            SetCookie("PPU", "UID=42&T=1", DateTime.Now.AddDays(7));
            SetCookie("session", "s1", null);

            CookieDBCompat.Store(Url);
            Cef.GetGlobalCookieManager().DeleteCookies(Url, null, null);
            Assert.Empty(Cookies());

            string stored = ZPCache.Value("web_install_id");
            Assert.DoesNotContain("UID=42", stored);

            CookieDBCompat.Restore();

            var cookies = Cookies();
            Assert.Equal("UID=42&T=1", cookies["PPU"]);
            Assert.False(cookies.ContainsKey("session"));
        }

        [Fact]
        public void Delete_RemovesTheCookieThenStoresASnapshotWithoutIt()
        {
            SetCookie("PPU", "UID=42", DateTime.Now.AddDays(7));
            SetCookie("other", "o", DateTime.Now.AddDays(7));
            bool done = false;

            CookieDBCompat.Delete(Url, "PPU", () => done = true);

            Assert.True(done);
            Cef.GetGlobalCookieManager().DeleteCookies(Url, null, null);
            CookieDBCompat.Restore();
            var cookies = Cookies();
            Assert.False(cookies.ContainsKey("PPU"));
            Assert.Equal("o", cookies["other"]);
        }
    }
}
