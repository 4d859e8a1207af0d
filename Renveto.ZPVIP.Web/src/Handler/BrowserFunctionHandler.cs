/*
 * Executes window-control commands sent from web pages. Each recognised command name is queued
 * onto the UI thread and applied to the host WPF window or to the browser toolbar control given at
 * construction. OnInvoke only matches the name and returns true at once, so the caller learns that
 * the command was claimed, not whether it succeeded. The private setters run later, read their
 * options from the JSON args and log any exception to the console instead of throwing. Visibility
 * commands use 0 for shown and any other number for collapsed, and they act only when the window
 * implements WindowButtonControlOwner.
 */
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.UserControls;
using System;
using System.Windows;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Action = System.Action;
using System.Windows.Controls;

namespace Renveto.ZPVIP.Web.Handler
{
    /// <summary>
    /// Command handler bound to one window and its browser control; both references are kept for
    /// the handler's lifetime and used only from the UI-thread callbacks queued by OnInvoke.
    /// </summary>
    class BrowserFunctionHandler : ICmdInvokeHandler
    {
        private Window window;
        private WebBrowserControl control;

        public BrowserFunctionHandler(Window window,WebBrowserControl control)
        {
            this.window = window;
            this.control = control;
        }

        /// <summary>
        /// Claims no asynchronous command, so a caller that loops over handlers moves on to the
        /// next one; every command here is reachable only through OnInvoke.
        /// </summary>
        public bool OnAsyncInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            return false;
        }

        /// <summary>
        /// Matches cmd exactly and case-sensitively; an unknown name returns false so the next
        /// handler in the caller's list can try it. jsAction is never used, so no result value
        /// reaches the page from these commands.
        /// </summary>
        public bool OnInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            switch (cmd)
            {
                case "zpvip_browser_window_mini":
                    // The lambda captures window, so the minimise happens on the UI thread after
                    // this method has already returned true.
                    Utils.Utils.InvokeOnUIThread(() => WindowUtils.ToMinimize(window));
                    return true;
                case "zpvip_browser_window_max":
                    Utils.Utils.InvokeOnUIThread(() => WindowUtils.ToMaximize(window));
                    return true;
                case "zpvip_browser_window_no_max":
                    Utils.Utils.InvokeOnUIThread(() => WindowUtils.ToNoMaximize(window));
                    return true;
                case "zpvip_browser_window_close":
                    Utils.Utils.InvokeOnUIThread(() => WindowUtils.Close(window));
                    return true;

                case "zpvip_browser_window_size":
                    // args is captured and read only when the queued call runs, so a bad value is
                    // logged there and never reported back to the caller.
                    Utils.Utils.InvokeOnUIThread(() => SetWindowSize(args));
                    return true;
                case "zpvip_browser_window_location":
                    Utils.Utils.InvokeOnUIThread(() => SetWindowLocation(args));
                    return true;
                case "zpvip_browser_window_title":
                    Utils.Utils.InvokeOnUIThread(() => SetWindowTitle(args));
                    return true;
                case "zpvip_browser_window_btn_visible":
                    Utils.Utils.InvokeOnUIThread(() => SetWindowButtonVisible(args));
                    return true;
                case "zpvip_browser_control_btn_visible":
                    Utils.Utils.InvokeOnUIThread(() => SetBrowserControlButtonVisible(args));
                    return true;
            }
            return false;
        }


        /// <summary>
        /// 设置webview浏览器控制按钮是否显示
        /// </summary>
        /// <param name="args"></param>
        private void SetBrowserControlButtonVisible(JObject args)
        {
            // A null args makes the first Value call throw; every read happens before any
            // assignment, so the catch logs it and no button is changed.
            try
            {
                if (window is WindowButtonControlOwner && control != null)
                {
                    // Each flag is read as an int: 0 shows the button and any other value
                    // collapses it, so {"back":1} hides only Back. An absent key reads as 0 and
                    // therefore shows its button, while a non-numeric value throws before anything
                    // changes.
                    var back = args.Value<int>("back");
                    var forward = args.Value<int>("forward");
                    var refresh = args.Value<int>("reload");
                    var copyUrl = args.Value<int>("copyUrl");
                    var openBrowser = args.Value<int>("openBrowser");

                    control.BtnWebBack.Visibility = back == 0? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    control.BtnWebForward.Visibility = forward == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    control.BtnWebReload.Visibility = refresh == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    control.BtnWebCopyUrl.Visibility = copyUrl == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    control.BtnWebOpenBrowser.Visibility = openBrowser == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    //如果下面的项都隐藏了需要同时隐藏分割线
                    if (back == 1 && forward == 1 && refresh == 1 || copyUrl == 1 && openBrowser == 1)
                    {
                        control.MoreSeparator.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        control.MoreSeparator.Visibility = System.Windows.Visibility.Visible;
                    }
                    
                    
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(Utils.Utils.ExceptionToString(e));
            }

        }

        /// <summary>
        /// 设置窗口右上角按钮是否显示
        /// </summary>
        /// <param name="args"></param>
        private void SetWindowButtonVisible(JObject args)
        {
            try
            {
                // Windows that do not implement WindowButtonControlOwner are silently left alone.
                if (window is WindowButtonControlOwner)
                {
                    var owner = (window as WindowButtonControlOwner);
                    var buttonControl = owner.GetWindowButtonControl();
                    // A null button control means the window has no title-bar buttons to toggle,
                    // so nothing happens.
                    if (buttonControl != null)
                    {
                        // Same convention as the toolbar: 0 shows and anything else collapses,
                        // e.g. {"min":1,"max":1} leaves only TopButton and CloseButton visible.
                        var top = args.Value<int>("top");
                        var min = args.Value<int>("min");
                        var max = args.Value<int>("max");
                        var close = args.Value<int>("close");

                        buttonControl.TopButton.Visibility = top == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        buttonControl.MinimizeButton.Visibility = min == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        buttonControl.MaximizeButton.Visibility = max == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        buttonControl.CloseButton.Visibility = close == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(Utils.Utils.ExceptionToString(e));
            }

        }

        /// <summary>
        /// 设置窗口标题
        /// </summary>
        /// <param name="args"></param>
        private void SetWindowTitle(JObject args)
        {
            try
            {
                // A missing "title" key yields null, which is assigned as the title; a null args
                // throws and is logged.
                string title = args.Value<string>("title");
                window.Title = title;
            }
            catch (Exception e)
            {
                Console.WriteLine(Utils.Utils.ExceptionToString(e));
            }
            
        }

        /// <summary>
        /// 设置窗口大小
        /// </summary>
        /// <param name="args"></param>
        private void SetWindowSize(JObject args)
        {
            try
            {
                // Width and height are passed through unchanged; range and unit handling is left
                // to WindowUtils.SetWindowSize.
                int width = args.Value<int>("width");
                int height = args.Value<int>("height");
                WindowUtils.SetWindowSize(window, width, height);
            }
            catch (Exception e)
            {
                Console.WriteLine(Utils.Utils.ExceptionToString(e));
            }
        }

        /// <summary>
        /// 设置窗口位置
        /// </summary>
        /// <param name="args"></param>
        private void SetWindowLocation(JObject args)
        {
            // This setter has no try/catch, unlike the others, so null args is guarded explicitly.
            if (args == null)
            {
                return;
            }

            string location = args.Value<string>("location");
            // Only the nine exact, case-sensitive names below move the window; a missing key or
            // any other string falls through, and the window stays where it is.
            switch (location)
            {
                //中间
                case "center":
                    WindowUtils.SetWindowLocation(window, WindowLocation.Center);
                    break;
                //中上
                case "centerTop":
                    WindowUtils.SetWindowLocation(window, WindowLocation.CenterTop);
                    break;
                //中下
                case "centerBottom":
                    WindowUtils.SetWindowLocation(window, WindowLocation.CenterBottom);
                    break;
                //左
                case "left":
                    WindowUtils.SetWindowLocation(window, WindowLocation.Left);
                    break;
                //左上
                case "leftTop":
                    WindowUtils.SetWindowLocation(window, WindowLocation.LeftTop);
                    break;
                //左下
                case "leftBottom":
                    WindowUtils.SetWindowLocation(window, WindowLocation.LeftBottom);
                    break;
                //右
                case "right":
                    WindowUtils.SetWindowLocation(window, WindowLocation.Right);
                    break;
                //右上
                case "rightTop":
                    WindowUtils.SetWindowLocation(window, WindowLocation.RightTop);
                    break;
                //右下
                case "rightBottom":
                    WindowUtils.SetWindowLocation(window, WindowLocation.RightBottom);
                    break;
            }
        }
    }
} 
