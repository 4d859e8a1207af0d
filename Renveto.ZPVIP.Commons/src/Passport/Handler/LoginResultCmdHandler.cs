/*
 * Handles commands from the main login page. It passes a successful login to UserManager, logs out
 * on logout_success, reports the auto-login settings, and opens an OAuth window on request. Logout
 * and the OAuth window run on the UI thread because they touch windows. Unlike the OAuth variant,
 * a successful login does not close the window here; LoginWindow closes itself once the user info
 * has loaded.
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
    public class LoginResultCmdHandler : ICmdInvokeHandler
    {
        private readonly Window _window;

        public LoginResultCmdHandler(Window window)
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
                return true;
            }

            //退出登录
            if ("user/passport/logout_success".Equals(cmd))
            {
                Utils.InvokeOnUIThread(() => { UserManager.Logout(); });
                return true;
            }

            //用户自动登录信息
            if ("user/passport/is_autologin".Equals(cmd))
            {
                JObject data = new JObject();
                data.Add("autologin", UserManager.AutoLogin);
                data.Add("logout", UserManager.DoLogout);
                // An absent cached web store is returned as an empty string.
                string webStore = ZPCache.Value("webStore");
                data.Add("webStore", string.IsNullOrEmpty(webStore) ? "" : webStore);
                jsAction.Return = data;
                return true;
            }

            if ("user/passport/login_oauth".Equals(cmd))
            {
                // The OAuth window is owned by this handler's window, and its width and height
                // come from the page. The command is claimed even when no URL is given, and in
                // that case nothing opens.
                string url = args.OptString("url");
                if (!string.IsNullOrEmpty(url))
                {
                    string type = args.OptString("type");
                    int width = args.OptInt("width");
                    int height = args.OptInt("height");
                    Utils.InvokeOnUIThread(() =>
                    {
                        LoginOAuthWindow.ShowWindow(_window, url, type, width, height);
                    });
                }
                return true;
            }
            return false;
        }
    }
}
