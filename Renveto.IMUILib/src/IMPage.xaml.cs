/*
 * The page that hosts the IM views. When added to a frame, it pulls a conversation id from
 * routeData and publishes NotificationOpenChatEvent with it. On load it captures the host window
 * and its minimum width, and registers a single captcha listener for sent messages.
 * ExpandResumeEvent drives ClickExpand, which shows or hides the resume panel by widening the
 * window or shrinking the chat view. ClickExpand reads the window captured in Page_Loaded, so it
 * relies on the page having loaded first.
 */
using Renveto.IMUILib.Chat.Interfaces;
using System;
using System.Windows;
using Renveto.IMUILib.Captcha;
using WChatSDKLib.IM;
using CommonServiceLocator;
using Prism.Events;
using Renveto.IMUILib.Events;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using Renveto.ZPVIP.Utils;

namespace Renveto.IMUILib
{

    public partial class IMPage
    {
        /// <summary>
        /// This is either a plain id or JSON with a "query" field; OnAddToFrame parses it through
        /// GetCuidFromRouterData.
        /// </summary>
        public string routeData { get; set; }

        /// <summary>
        /// Set when the resume panel was fitted by shrinking ChatView instead of widening the
        /// window, so that collapsing undoes the same change.
        /// </summary>
        private bool _inExpand = false;
        private Window window;

        private CaptchaSendMsgListener captchaListener;

        /// <summary>
        /// The minimum width without the resume panel; expanding adds the panel width on top of
        /// this value.
        /// </summary>
        private double windowMinWidth = 0;

        /// <summary>
        /// The window's own MinWidth, captured on the first load only, so a later load while the
        /// panel is open does not record the raised value.
        /// </summary>
        private double defaultMinWidth = 0;

        public IMPage()
        {
            InitializeComponent();
            var ea = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // ClickExpand takes its direction from ResumeControl.Visibility, not from the
            // published flag.
            ea.GetEvent<ExpandResumeEvent>().Subscribe(ClickExpand);
            ZPVIP.Utils.WindowUtils.DragMoveEnable(HeadView);
            ZPVIP.Utils.WindowUtils.DoubleClickToWindowMax(HeadView);
        }

        public override void OnAddToFrame()
        {
            // GetCuidFromRouterData never returns null, so the event is published on every call,
            // with an empty string when no id is found.
            var cuid = GetCuidFromRouterData(this.routeData);
            if (cuid != null)
            {
                var ea = ServiceLocator.Current.GetInstance<IEventAggregator>();
                ea.GetEvent<NotificationOpenChatEvent>().Publish(cuid);
            }
        }

        /// <summary>
        /// Plain text is returned as is: "abc" gives "abc". For JSON, the text after the first '='
        /// in "query" is returned: {"query":"cuid=123"} gives "123", and "a=b=c" gives "b=c". Empty
        /// input, unparsable JSON, or a query without a key before '=' gives "".
        /// </summary>
        public static string GetCuidFromRouterData(string data)
        {
            if (string.IsNullOrEmpty(data))
                return "";

            if (!data.StartsWith("{"))
                return data;


            var json = JsonUtils.ToJsonObject(data);
            if (json == null)
            {
                return "";
            }
            var parms = JsonUtils.OptString(json, "query", "");
            // IndexOf returns -1 when '=' is missing and 0 when '=' comes first; both cases are
            // rejected.
            if (string.IsNullOrEmpty(parms) || parms.IndexOf("=") <= 0)
                return "";

            var index = parms.IndexOf("=");
            return parms.Substring(index + 1, (parms.Length - index) - 1);
        }


        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            window = WindowUtils.GetWindow(this);
            // A value of 0 means nothing has been captured yet.
            if (this.defaultMinWidth == 0)
            {
                this.defaultMinWidth = window.MinWidth;
            }
            this.windowMinWidth = this.defaultMinWidth;
            // Every message sent anywhere now goes through the captcha listener bound to this
            // window.
            // Registered once, so that later loads do not stack listeners (one captcha dialog per error).
            if (captchaListener == null)
            {
                captchaListener = new CaptchaSendMsgListener(window);
                ImSdkMgr.Get().Messenger.RegGlobalSendMsgListener(captchaListener);
            }
        }

        /// <summary>
        /// The sizes use the primary screen width, whichever screen the window is on.
        /// </summary>
        public void ClickExpand(bool expand)
        {
            var screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            var windowRight = window.Left + window.Width;
            try
            {
                if (ResumeControl.Visibility == Visibility.Collapsed)
                {
                    ResumeControl.Visibility = Visibility.Visible;
                    // If the free screen width beside the window is smaller than the panel, the
                    // window stays put and ChatView gives up the space. For example, with a 1920
                    // screen, a 1600 window and a 400 panel: 320 < 400, so ChatView shrinks by
                    // 400.
                    if (screenWidth - window.Width < ResumeControl.Width)
                    {
                        ChatView.Width -= ResumeControl.Width;
                        this._inExpand = true;
                    }
                    else
                    {
                        // When growing to the right would pass the screen edge, the window first
                        // moves left by the overflow. For example, with Left 1000, Width 600
                        // (right edge 1600), a 400 panel and a 1920 screen: 1520 < 1600, so Left
                        // drops by 400 - 320 = 80 to 920, and the new right edge is 1920.
                        if (screenWidth - ResumeControl.Width < windowRight)
                        {
                            window.Left -= ResumeControl.Width - (screenWidth - windowRight);
                        }
                        window.Width += ResumeControl.Width;
                    }
                    // This keeps the user from shrinking the window below the base width plus the
                    // panel.
                    window.MinWidth = windowMinWidth + ResumeControl.Width;
                }
                else
                {
                    // MinWidth is restored first so that the later width reduction is not held
                    // back by the raised minimum.
                    this.window.MinWidth = this.windowMinWidth;
                    ResumeControl.Visibility = Visibility.Collapsed;
                    // The width is taken back the same way it was given. The window narrows only
                    // when the screen width minus the panel still reaches the minimum width.
                    if (_inExpand)
                    {
                        ChatView.Width += ResumeControl.Width;
                    }
                    else if (screenWidth - ResumeControl.Width >= window.MinWidth)
                    {
                        window.Width -= ResumeControl.Width;
                    }
                    this._inExpand = false;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
