/*
 * Handles the commands that a page inside the OAuth login window sends to native code. A
 * login_success command hands its arguments to UserManager and closes the owning window on the UI
 * thread. An is_autologin command answers the page with the stored auto-login flag, the logout
 * flag and the web store value. Only the synchronous path handles anything; OnAsyncInvoke claims
 * nothing.
 */
using Renveto.ZPVIP.UserControls.Alert;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Handler;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using Renveto.ZPVIP.Store;

namespace Renveto.ZPVIP.Commons.Passport.Handler
{
    using Utils = Renveto.ZPVIP.Utils.Utils;

    /// <summary>
    /// 登录结果
    /// </summary>
    public class LoginOAuthResultCmdHandler : ICmdInvokeHandler
    {
        private readonly Window _window;

        public LoginOAuthResultCmdHandler(Window window)
        {
            _window = window;
        }
        public bool OnAsyncInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            return false;
        }

        public bool OnInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            //登录成功了
            if ("user/passport/login_success".Equals(cmd))
            {
                UserManager.OnPassportInfoLoaded(args);
                Utils.InvokeOnUIThread(() => { _window.Close(); });
                return true;
            }

            //用户自动登录信息
            if ("user/passport/is_autologin".Equals(cmd))
            {
                JObject data = new JObject();
                data.Add("autologin", UserManager.AutoLogin);
                data.Add("logout", UserManager.DoLogout);
                // A missing cached value is sent as an empty string, so the page always receives a
                // string.
                string webStore = ZPCache.Value("webStore");
                data.Add("webStore", string.IsNullOrEmpty(webStore) ? "" : webStore);
                jsAction.Return = data;
                return true;
            }
            return false;
        }
    }
}
