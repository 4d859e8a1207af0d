/*
 * Hosts the web login page in an embedded Chromium browser and shows its progress until the native
 * login finishes. A single instance is kept in a static field: ShowWindow creates it or brings the
 * existing one back, and closing the window clears the field. Page commands go through
 * LoginResultCmdHandler into UserManager. PassportLoginSuccess then switches the overlay to an API
 * loading state, and LoginResult either opens the main screen and closes this window or shows the
 * error state. Browser load callbacks are marshalled to the UI thread before they touch the
 * overlay.
 */
using CefSharp;
using Renveto.ZPVIP.Commons.Passport.Handler;
using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.UserControls.Alert;
using Renveto.ZPVIP.Utils;
using CefSharp.Wpf;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Web;
using Renveto.ZPVIP.Web.Cookie;
using System;
using System.Windows;
using Renveto.ZPVIP.Web.Handler;

namespace Renveto.ZPVIP.Commons.Passport
{
    using Utils = Renveto.ZPVIP.Utils.Utils;

    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : ZPVIP.UserControls.BaseResizeWindow, ILoadHandler
    {
        private const string URL_LOGIN = "https://employer.jobs.example/desk/login";
        private const string URL_LOGIN_QQ = "https://w.qq.com/";
        private const string URL_LOGIN_WX = "https://wx.qq.com/";
        private static LoginWindow instance;

        /// <summary>
        /// Reusing the stored instance keeps at most one login window. An existing one is restored
        /// from minimized, put back in the taskbar and activated. Only this reuse path logs a trace
        /// event.
        /// </summary>
        public static void ShowWindow()
        {
            if (instance == null)
            {
                instance = new LoginWindow();
                instance.Show();
                instance.Activate();
            }
            else
            {
                if (instance.WindowState == WindowState.Minimized)
                {
                    //避免窗口最小化
                    instance.WindowState = WindowState.Normal;
                }
                instance.ShowInTaskbar = true;
                instance.Show();
                instance.Activate();
                Log.Trace("user_login_window_show");
            }
        }

        /// <summary>
        /// Private, so windows are created only through ShowWindow. The static event subscriptions
        /// made here are removed in OnClosed; otherwise UserManager would keep a closed window
        /// reachable and keep calling into it.
        /// </summary>
        private LoginWindow()
        {
            this.InitializeComponent();
            this.Loaded += OnLoaded;
            this.Closed += OnClosed;

            UserManager.PassportLoginSuccess += OnPassportLoginSuccess;
            UserManager.LoginResult += OnUserInfoLoaded;

            webControl.ControlBar.Visibility = Visibility.Collapsed;
            webControl.CustomCmdHandler = new LoginResultCmdHandler(this);
            webControl.Browser.LoadHandler = this;

            WindowUtils.DragMoveEnable(TitleBar);
            this.loadingControl.ClickRetry += OnReloadClick;
            this.loadingControl.LoadErrorText.Text = "页面加载失败，请点击重试！";

            if (CefHelper.ShowDevTools)
            {
                this.TitleBar.Background = null;
                webControl.ControlBar.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 用户点击重试按钮，清除passport cookie，重新进行登录
        /// </summary>
        private void OnReloadClick(object sender, RoutedEventArgs e)
        {
            loadingControl.OnLoading();
            // Deleting the PPU cookie first makes the reload start from a signed-out page. The
            // overlay is cleared and the page reloaded only inside the delete callback.
            CookieDBCompat.Delete(UserManager.URL_PASSPORT, "PPU", () =>
            {
                loadingControl.OnLoadSuccess();
                webControl.Browser.Reload();
            });
        }

        internal void OnPassportLoginSuccess()
        {
            loadingControl.OnLoading("api");
            Log.Trace("user_login_loading_show");
        }

        private void OnUserInfoLoaded(bool result)
        {
            if (result)
            {
                //刷新首页
                Utils.InvokeOnUIThread(() =>
                {
                    // Routes to the main screen with this window as the caller, saves the passport
                    // cookies, and then closes the window after 50 ms rather than at once.
                    ServiceProvider.GetService<IRouterManager>().RouterHandler("zpvip://native/main", this);
                    CookieDBCompat.Store(UserManager.URL_PASSPORT);
                    Utils.InvokeDelay(() => { this.Close(); }, 50);
                });
            }
            else
            {
                loadingControl.OnLoadError();
            }
        }


        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            WindowUtils.DragMoveEnable(this);
            // Setting the address here defers loading the login page until the window has loaded.
            webControl.Browser.Address = URL_LOGIN;
        }

        private void OnClosed(object sender, EventArgs e)
        {
            // Clearing the instance makes the next ShowWindow build a new window instead of
            // reusing a closed one.
            instance = null;
            UserManager.PassportLoginSuccess -= OnPassportLoginSuccess;
            UserManager.LoginResult -= OnUserInfoLoaded;
        }




        /// <summary>
        /// 加载状态改变会被触发，例如 start 和 end
        /// </summary>
        void ILoadHandler.OnLoadingStateChange(IWebBrowser chromiumWebBrowser, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {
            Utils.InvokeOnUIThread(() =>
            {
                // The "web" tag separates page loading from the "api" state used while the user
                // info loads.
                if (loadingStateChangedArgs.IsLoading)
                {
                    loadingControl.OnLoading("web");
                }
                else if (loadingControl.IsLoading())
                {
                    loadingControl.OnLoadSuccess("web");
                }
            });
        }

        public void OnFrameLoadEnd(IWebBrowser chromiumWebBrowser, FrameLoadEndEventArgs frameLoadEndArgs)
        {

        }

        public void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs)
        {

        }

        /// <summary>
        /// 页面内容未知错误/网络问题 展示错误页
        /// </summary>
        void ILoadHandler.OnLoadError(IWebBrowser chromiumWebBrowser, LoadErrorEventArgs loadErrorArgs)
        {
            // Only failures of the login page itself are shown. Other URLs and aborted
            // navigations, such as one replaced by a new load, are ignored.
            if (URL_LOGIN.Equals(loadErrorArgs.FailedUrl) && !CefErrorCode.Aborted.Equals(loadErrorArgs.ErrorCode))
            {
                Utils.InvokeOnUIThread(() =>
                {
                    loadingControl.OnLoadError();
                    MessageBoxResult result = Dialog.ShowOK(this, "网络似乎不太给力, 请检查网络状况后重新登录", "提示", "重新登录");
                    // The retry button here reloads without clearing cookies, unlike
                    // OnReloadClick.
                    if (MessageBoxResult.OK.Equals(result))
                    {
                        webControl.Browser.Reload();
                    }
                });
            }
        }
    }
}
