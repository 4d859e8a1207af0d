/*
 * A single-instance window that hosts the video-interview web page in a Chromium browser.
 * ShowOriginal (caller) and ShowTerminate (callee) build the page URL, and ShowWindow creates or
 * reuses the static instance: a large centered layout for the caller, a small bottom-right one for
 * the callee. The page calls back through IMResultInterceptor into the static methods here, which
 * return Args, resize the window, or start the SDK video call. C# drives the page by running
 * window.* script functions in the current frame. The static callbacks read instance, so they need
 * an open window.
 */
using Newtonsoft.Json;

namespace Renveto.IMUILib.WebRTC
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CefSharp.Wpf;
    using Newtonsoft.Json.Linq;
    using Renveto.ZPVIP.Commons.Passport;
    using Renveto.ZPVIP.Protocol.ZLog;
    using Renveto.ZPVIP.ServerApi;
    using Renveto.ZPVIP.UserControls;
    using Renveto.ZPVIP.UserControls.Alert;
    using Renveto.ZPVIP.UserControls.Windows;
    using Renveto.ZPVIP.Utils;
    using Renveto.ZPVIP.Web;
    using CefSharp;
    using WPFMediaKit.DirectShow.Controls;
    using WPFMediaKit.DirectShow.MediaPlayers;
    using Action = System.Action;
    using IFrame = CefSharp.IFrame;
    using WChatCPPWarpLib.Bean;

    public partial class VideoWindow
    {
        // 发起聊天室状态
        public static bool isChatRoomActive { get; set; }
        
        /// <summary>
        /// For example, UID 42 with confusedResumeId "abc" gives
        /// "...videointerview?uid=42&amp;confusedResumeId=abc"; the token is appended without
        /// escaping.
        /// </summary>
        public static VideoWindow ShowOriginal(JObject args)
        {

            var uid = UserManager.Passport.UID;
            var url = "https://employer.example/desk/videointerview?uid=" + uid;
            
            if (args["confusedResumeId"] != null)
            {
                url = url  + "&confusedResumeId=" + args["confusedResumeId"];
            }

            return ShowWindow(url, args, true);
        }

        public static VideoWindow ShowTerminate(JObject args)
        {

            // A missing roomid throws before any window is created or reused.
            if (args["roomid"] == null)
                throw new Exception("缺少必要参数roomid");

            var uid = UserManager.Passport.UID;
            var url = "https://employer.example/desk/videointerview?roomid=" + args["roomid"]?.ToString() + "&uid=" + uid;
            
            if (args["confusedResumeId"] != null)
            {
                url = url  + "&confusedResumeId=" + args["confusedResumeId"];
            }

            return ShowWindow(url, args, false);
        }

        public static void DidConnectVideoWindow(JObject args)
        {
            // The page must send both size fields; without either one, nothing changes.
            if (args == null || args["windowHeight"] == null || args["windowWidth"] == null)
                return;

            // A video call with no camera found shows a toast, asks the page to close, and closes
            // the window on the UI thread instead of resizing it.
            if (args["callType"].ToString() == "video" &&
                MultimediaUtil.VideoInputNames.Length == 0)
            {
                MessageToastManager.ShowMessage("没有检测到您的摄像头，请检查硬件设备");

                const string script = "(window.videoClosePage())();";
                var frame = GetCurrentFrame(instance.browserControl.Browser);
                frame?.ExecuteJavaScriptAsync(script);
                Utils.InvokeOnUIThread(()=>{ instance.Close(); });
                return;
            }

            Log.Trace("video_interview_finish_receivecall");
            // Convert.ToInt32 goes through the token's IConvertible, so numbers and numeric
            // strings both work.
            WindowUtils.SetWindowSize(instance, Convert.ToInt32(args["windowWidth"]), Convert.ToInt32(args["windowHeight"]));
            WindowUtils.SetWindowLocation(instance, WindowLocation.Center);
            // This turns the small fixed callee layout into a draggable, maximizable one.
            WindowUtils.DragMoveEnable(instance.Header);
            instance.MaximizeButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// called from  javascript call in building room stage
        /// </summary>
        /// <param name="roomid"></param>
        public static void CallJSCallerAgain(string roomid)
        {
            // JsonConvert.ToString quotes and escapes the id as a JavaScript string, and null
            // becomes "". The script calls window.callerAgain("abc") and then invokes what it
            // returns.
            var script = "(window.callerAgain(" + JsonConvert.ToString(roomid ?? "") + "))();";
            IFrame frame = GetCurrentFrame(instance.browserControl.Browser);
            frame?.ExecuteJavaScriptAsync(script);
        }

        /// <summary>
        /// called from javascript when create enter call state
        /// </summary>
        /// <param name="args"></param>
        public static void DidCreateRoom(JObject args)
        {
            if (args == null)
                return;

            // All four keys are required, and user_source must convert to an int.
            string userId = args["user_id"].ToString();
            string userSource = args["user_source"].ToString();
            string roomId = args["room_id"].ToString();
            string callType = args["call_type"].ToString();
            
            var user = new WChatCPPWarpLib.Bean.ImUser(userId, Convert.ToInt32(userSource), null, null);
                        
            // Only a failing error code is acted on: the error message (or a default text) is
            // shown, then the page is told to close and the window closes on the UI thread, since
            // the callback thread is not known here.
            WChatSDKLib.IM.ImSdkMgr.Instance.Command.VideoCall(user, roomId, callType, "",
                (errCode, errMsg, content) =>
                {
                    if (errCode != ErrCodeHelper.Code(ErrCode.SUCCEED))
                    {
                        MessageToastManager.ShowMessage(string.IsNullOrEmpty(errMsg) ? "聊天室创建失败" : errMsg);

                        const string script = "(window.videoClosePage())();";
                        var frame = GetCurrentFrame(instance.browserControl.Browser);
                        frame?.ExecuteJavaScriptAsync(script);
                        Utils.InvokeOnUIThread(()=>{ instance.Close(); });
                    }
                });
        }

        /// <summary>
        /// called from javascript to get videowindow arguments
        /// </summary>
        /// <returns></returns>
        public static JObject getVideoWindowArgs()
        {
            // This returns the Args stored by the last ShowWindow.
            return instance.Args;
        }
        
        /// <summary>
        /// With no instance, the window is built, wired for state changes, given the URL and Args,
        /// then shown. Otherwise the existing one gets the new URL and Args, is restored from
        /// minimized, and is activated. Either way the browser navigates, the flag is set, and the
        /// layout follows Original: 360x686 centered and draggable, or 231x306 at the bottom right,
        /// fixed.
        /// </summary>
        private static VideoWindow ShowWindow(string url, JObject args, bool Original)
        {
            if (instance == null)
            {
                instance = new VideoWindow();
                if (!CefHelper.ShowDevTools)
                {
                    // 隐藏控制条
                    instance.browserControl.ControlBar.Visibility = Visibility.Collapsed;
                }
                instance.Url = url;
                // This is attached only when the window is created, so reuse does not stack
                // handlers.
                instance.StateChanged += instance.OnStateChanged;
                instance.Args = args;
                instance.Show();
                instance.Activate();
            }
            else
            {
                instance.Url = url;
                instance.Args = args;
                if (instance.WindowState == WindowState.Minimized)
                {
                    instance.WindowState = WindowState.Normal;
                }
                instance.Activate();
            }

            // Setting the address navigates on both paths; Url itself is only stored.
            instance.browserControl.Browser.Address = url;
            // This stays true until OnClosed resets it.
            isChatRoomActive = true;
            if (Original)
            {
                WindowUtils.DragMoveEnable(instance.Header);
                instance.MaximizeButton.Visibility = Visibility.Visible;
                WindowUtils.SetWindowSize(instance, 360, 686);
                WindowUtils.SetWindowLocation(instance, WindowLocation.Center);
            }
            else
            {
                instance.MaximizeButton.Visibility = Visibility.Collapsed;
                WindowUtils.DragMoveDisable(instance.Header);
                WindowUtils.SetWindowSize(instance, 231, 306);
                WindowUtils.SetWindowLocation(instance, WindowLocation.RightBottom);
            }

            return instance;
        }

        private const string URL_ORIGINAL_CALL = "https://employer.example/desk/videointerview"; // 用于视频面试的主叫方 - 供客户使用

        private const string URL_TERMINATE_CALL = "https://employer.example/desk/videointerview"; // 用于视频通话的被叫方 - 供客户使用

        /// <summary>
        /// Set in ShowWindow and cleared in OnClosed; the static page callbacks read it.
        /// </summary>
        private static VideoWindow instance;

        // 需要登录的窗口: closed on logout
        static VideoWindow()
        {
            // The static constructor runs once, before the first instance or static member use, so
            // the registration precedes any window.
            UserManager.RegistryRequireLoginWindow(typeof(VideoWindow));
        }

        private VideoWindow()
        {
            // This enforces the single instance; ShowWindow builds a window only while instance is
            // null.
            if (instance != null)
            {
                throw new Exception("VideoWindow 不能被重复创建");
            }

            InitializeComponent();
            Closed += OnClosed;
            MaximizeButton.Click += OnClickRestoreButton;
            CloseButton.Click += OnCloseBtnClick;
            imHandler = new IMResultInterceptor();
            // The interceptor routes the page's "im/..." commands to the static handlers.
            browserControl.CustomCmdHandler = imHandler;
        }

        void OnCloseBtnClick(object sender, RoutedEventArgs e)
        {
            // Closing happens only through the confirmation; ButtonClickEventHandler acts on index
            // 1, the second listed button.
            MessageToastManager.ShowMutiSelectAlertMessage("",
                "关闭窗口将结束通话，确定结束通话吗？", "取消", "结束通话", 
                ButtonClickEventHandler, true);
        }

        private void OnClickRestoreButton(object sender, RoutedEventArgs e)
        {
            WindowUtils.SwitchMaximize(this);
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
            // 放大后缩放页面
            MaximizeButton.IsChecked = instance.WindowState == WindowState.Maximized;
            String script = "(window.scaleMaxSize())();";
            if (MaximizeButton.IsChecked == true)
            {
                script = "(window.scaleNormalSize())();";
            }

            IFrame frame = GetCurrentFrame(browserControl.Browser);
            frame?.ExecuteJavaScriptAsync(script);
        }

        private void ButtonClickEventHandler(object sender, int index)
        {
            if (index == 1)
            {
                 Close();
            }
        }

        private static IFrame GetCurrentFrame(ChromiumWebBrowser browser)
        {
            // The focused frame is preferred, such as an embedded frame, with the main frame as
            // the fallback; callers use ?. in case both are null.
            var mainFrame = browser.GetFocusedFrame();
            if (mainFrame != null)
            {
                return mainFrame;
            }
            return browser.GetMainFrame();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            isChatRoomActive = false;
            const string script = "(window.videoClosePage())();";
            IFrame frame = GetCurrentFrame(browserControl.Browser);
            frame?.ExecuteJavaScriptAsync(script);
            // Clearing the instance lets the next ShowWindow build a new window past the
            // constructor guard.
            instance = null;
        }

        private IMResultInterceptor imHandler;

        private string Url { get; set; }
        /// <summary>
        /// getVideoWindowArgs returns this to the page; each ShowWindow replaces it.
        /// </summary>
        public JObject Args { get; set; }

    }
}
