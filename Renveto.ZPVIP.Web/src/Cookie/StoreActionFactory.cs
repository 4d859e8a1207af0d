/*
 * Saves the full cookie map through CookieDBCompat.Store, then runs the optional callback given at
 * construction.
 */
namespace Renveto.ZPVIP.Web.Cookie
{
    using System;
    using System.Collections.Generic;

    using global::CefSharp;

    internal class StoreActionFactory
    {
        private readonly Action action;

        public StoreActionFactory(Action action)
        {
            this.action = action;
        }

        /// <summary>
        /// 把Cookie存储到为ZPVIP单独维护的Store区域
        /// </summary>
        public void Action(Dictionary<string, List<Cookie>> fullCookie, Dictionary<string, Dictionary<string, Cookie>> simpleCookie)
        {
            CookieDBCompat.Store(fullCookie);
           
            // A null callback is skipped. The callback runs only after Store returns, so it does
            // not run if Store throws.
            if (this.action != null)
            {
                this.action();
            }
        }
    }
}
