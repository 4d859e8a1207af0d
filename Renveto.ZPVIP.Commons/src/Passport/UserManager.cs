/*
 * Keeps the signed-in state for the whole app in static fields and cached settings, and drives
 * login from either stored cookies or the login page. Both routes end in OnPassportInfoLoaded,
 * which stores the passport, raises PassportLoginSuccess and requests the user profile.
 * InvokeLoginResult then raises OnLogin and LoginResult on success, or triggers Logout on failure.
 * Logout clears the state, raises OnLogout and closes every window except the login window, which
 * it shows first.
 */
using CefSharp;
using ZENLELIA.Windows.ServerApi;
using Renveto.ZPVIP.Commons.Passport.Entiry;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Store;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Cookie;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static Renveto.ZPVIP.Utils.Utils;

namespace Renveto.ZPVIP.Commons.Passport
{
    using Utils = Renveto.ZPVIP.Utils.Utils;

    public class UserManager
    {
        public static readonly PerformanceTimer Timer = new PerformanceTimer();
        public const string URL_PASSPORT = "https://passport.jobs.example";
        /// <summary>
        /// Used as a set of window types; the values are always null.
        /// </summary>
        private readonly static Dictionary<Type, object> RequireLoginWindows = new Dictionary<Type, object>();

        /// <summary>
        /// 服务端登录成功
        /// </summary>
        internal static event Action PassportLoginSuccess;

        /// <summary>
        /// 原生客户端登录结果, 该事件会收到前面事件的执行结果
        /// </summary>
        public static event Action<bool> LoginResult;

        /// <summary>
        /// 登录成功
        /// </summary>
        public static event Action OnLogin;
        
        
        /// <summary>
        /// 退出登录
        /// </summary>
        public static event Action OnLogout;

        /// <summary>
        /// OnLogin runs before LastUID is updated, so its handlers still see the previous UID.
        /// LoginResult is raised last in both cases, and on failure the Logout call is dispatched
        /// to the UI thread.
        /// </summary>
        private static void InvokeLoginResult(bool result)
        {
            if (result)
            {
                if (OnLogin != null)
                {
                    OnLogin();
                }
                LastUID = Passport.UID;
            }
            else
            {
                Utils.InvokeOnUIThread(() => { Logout(); });
            }

            if (LoginResult != null)
            {
                LoginResult(result);
            }
        }

        private static UserInfo userInfo = null;
        private static PassportInfo passportInfo = null;

        /// <summary>
        /// Never returns null. With nothing loaded it creates a default passport with UID 101 and
        /// an empty PPU, which IsLogin still treats as signed out because it reads the field
        /// directly.
        /// </summary>
        public static PassportInfo Passport
        {
            get
            {
                if (passportInfo == null)
                {
                    passportInfo = new PassportInfo();
                }
                return passportInfo;
            }
        }

        public static UserInfo User
        {
            get
            {
                if (userInfo == null)
                {
                    userInfo = new UserInfo();
                }
                return userInfo;
            }
        }

        /// <summary>
        /// 重新从Cookie中获取Passport
        /// </summary>
        public static void LoadPassportInfoFromCookie()
        {
            var cookieManager = Cef.GetGlobalCookieManager();
            cookieManager.FlushStore(null);
            // The true argument includes HttpOnly cookies in the visit.
            cookieManager.VisitUrlCookies(URL_PASSPORT, true, visitor);
        }

        private static readonly CookieFullVisitor visitor = new CookieFullVisitor(LoadPassportInfoFromCookie, false);

        internal static void LoadPassportInfoFromCookie(Dictionary<string, List<Cookie>> fullCookies, Dictionary<string, Dictionary<string, Cookie>> simpleCookie)
        {
            Utils.InvokeOnUIThread(() =>
            {

                // Having no cookies for the site's domain counts as a failed login, which also
                // runs Logout.
                if (simpleCookie == null || !simpleCookie.ContainsKey(".jobs.example"))
                {
                    InvokeLoginResult(false);
                }
                else
                {
                    PassportInfo info = null;
                    try
                    {
                        // A missing PPU cookie or a value that cannot be parsed is caught here and
                        // leaves info null, which OnPassportInfoLoaded reports as a failure.
                        // Cookies are copied to CookieDBCompat only when parsing succeeded.
                        info = new PassportInfo(simpleCookie[".jobs.example"]["PPU"].Value);
                    }
                    catch (Exception e) { Console.WriteLine(e.ExceptionToString()); }
                    if (info != null)
                    {
                        CookieDBCompat.Store(fullCookies);
                    }
                    OnPassportInfoLoaded(info, "autologin");
                }
            });

        }

        internal static void OnPassportInfoLoaded(JObject jsArgs)
        {
            // Values sent by the login page are cached before the passport is checked. DoLogout is
            // reset so that later reads know this session did not end with a user logout.
            AutoLogin = jsArgs.OptBool("autologin");
            LoginType = jsArgs.OptString("type");

            DoLogout = false;
            string webStore = jsArgs.OptString("webStore");
            ZPCache.Insert("webStore", webStore == null ? "" : webStore);
            OnPassportInfoLoaded(new PassportInfo(jsArgs.OptString("PPU")), "loginWindow");
        }

        internal static void OnPassportInfoLoaded(PassportInfo info, string from)
        {
            passportInfo = info;
            Timer.Start();
            if (passportInfo == null || string.IsNullOrEmpty(passportInfo.PPU))
            {
                InvokeLoginResult(false);
            }
            else
            {
                if (PassportLoginSuccess != null)
                {
                    PassportLoginSuccess(); //触发获取Api的登录状态动作
                }

                // A reply without data counts as a failure, as does a failed request. On success
                // the profile is kept with the current passport attached before any login event
                // fires.
                new QyDeskRestTask<UserInfo>("loginsuccess").OnSuccess(resp =>
                {
                    if (resp.Data != null)
                    {
                        userInfo = resp.Data;
                        userInfo.passport = UserManager.passportInfo;
                        Log.Trace("user_login_success", UserManager.LoginType, from);
                        InvokeLoginResult(true);
                    }
                    else
                    {
                        InvokeLoginResult(false);
                    }
                }).OnFail(e => { InvokeLoginResult(false); }).Exec();
            }
        }

        public static void RegistryRequireLoginWindow(Type type)
        {
            RequireLoginWindows.Add(type, null);
        }

        public static void CloseRequireLoginWindows()
        {
            // Closing a window changes Application.Current.Windows, so the loop runs over a
            // snapshot array.
            Window[] windows = Application.Current.Windows.Cast<Window>().ToArray();
            for (int i = windows.Length; i-- > 0;)
            {
                Window window = windows[i];
                if (RequireLoginWindows.ContainsKey(window.GetType()))
                {
                    window.Close();
                }
            }
        }

        private static void CloseNeedLoginWindows()
        {
            // Because the login window is shown first, it is already in the snapshot and survives
            // the loop, so one window stays open while all the others close.
            LoginWindow.ShowWindow();
            //关闭需要登录的窗口
            Window[] windows = Application.Current.Windows.Cast<Window>().ToArray();
            for (int i = windows.Length; i-- > 0;)
            {
                Window window = windows[i];
                if (!(window is LoginWindow))
                {
                    window.Close();
                }
            }
        }

        public static bool IsLogin()
        {
            // Signed in means a passport with a non-empty PPU has been stored; the default created
            // by Passport does not count.
            return passportInfo != null && !string.IsNullOrEmpty(passportInfo.PPU);
        }

        public static void Logout()
        {
            userInfo = null;
            passportInfo = null;
            // State is cleared and DoLogout is set before OnLogout runs, so its handlers already
            // see the signed-out state.
            DoLogout = true;
            if (OnLogout != null)
            {
                OnLogout();
            }
            CloseNeedLoginWindows();
        }

        //登录方式 qq 微信 pc
        public static string LoginType
        {
            get { return ZPCache.Value("loginType"); }
            set { ZPCache.Insert("loginType", value); }
        }

        //自动登录
        public static bool AutoLogin
        {
            // Defaults to true when nothing is cached; the value is stored as the bool's text,
            // "True" or "False". DoLogout below works the same way.
            get { return ZPCache.BoolValue("autologin", true); }
            set { ZPCache.Insert("autologin", value.ToString()); }
        }

        //是否主动退出
        public static bool DoLogout
        {
            get { return ZPCache.BoolValue("dologout", true); }
            set { ZPCache.Insert("dologout", value.ToString()); }
        }

        public static string LastUID
        {
            get
            {
                // Falls back to the default UID 101 when nothing is cached. Only a successful
                // login result writes this value.
                string uid = ZPCache.Value("LastUID");
                if (!string.IsNullOrEmpty(uid))
                {
                    return uid;
                }
                return PassportInfo.DEF_UID;
            }
            private set { ZPCache.Insert("LastUID", value); }
        }
    }
}
