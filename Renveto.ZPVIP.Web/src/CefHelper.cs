using System.IO;
using System.Windows;
using CefSharp;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Cookie;

namespace Renveto.ZPVIP.Web
{
    public class CefHelper
    {
        /// <summary>
        /// 显示浏览器控制条（调试用）
        /// </summary>
        public static bool ShowDevTools { get; set; }

        /// <summary>
        /// 初始化浏览器，并恢复保存的Cookie
        /// </summary>
        public static void init(Application app)
        {
            var settings = new CefSettings
            {
                CachePath = Path.Combine(FolderHelper.AppDataLocal, "Renveto", "ZENLELIA", "CefCache")
            };
            Cef.Initialize(settings);
            app.Exit += (s, e) => Cef.Shutdown();
            CookieDBCompat.Restore();
        }
    }
}
