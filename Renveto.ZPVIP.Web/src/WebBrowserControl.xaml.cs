using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Handler;

namespace Renveto.ZPVIP.Web
{
    /// <summary>
    /// 承载浏览器并挂接本程序集的各个处理器
    /// </summary>
    public partial class WebBrowserControl : UserControl
    {
        private readonly JavaScriptInvokeHandler jsInvokeHandler;
        private readonly WebRequestHandler requestHandler;
        private ICmdInvokeHandler customCmdHandler;

        public WebBrowserControl()
        {
            InitializeComponent();
            jsInvokeHandler = new JavaScriptInvokeHandler(Browser);
            requestHandler = new WebRequestHandler(Browser);
            Browser.JavascriptObjectRepository.Register(WebRequestHandler.SCHEME_ZPVIP, jsInvokeHandler, false);
            Browser.RequestHandler = requestHandler;
            Browser.LifeSpanHandler = new WebLifeSpanHandler();
            Browser.JsDialogHandler = new WebDialogHandler(Browser);
            Browser.MenuHandler = new WebMenuHandler(Browser);
            Browser.DownloadHandler = new FileDownloadHandler();
            Browser.LoadHandler = new WebAddressLoadHandler();
            var performance = new WebPerformance();
            Browser.FrameLoadStart += (s, e) => performance.OnFrameLoadStart(Browser, e);
            Browser.FrameLoadEnd += (s, e) => performance.OnFrameLoadEnd(Browser, e);
            Loaded += (s, e) => UpdateCmdHandlers();
            UpdateCmdHandlers();
        }

        /// <summary>
        /// 页面命令先交给它处理
        /// </summary>
        public ICmdInvokeHandler CustomCmdHandler
        {
            get { return customCmdHandler; }
            set
            {
                customCmdHandler = value;
                UpdateCmdHandlers();
            }
        }

        /// <summary>
        /// 顺序：自定义处理器、窗口控制，最后是注册的处理器（它接受所有命令）
        /// </summary>
        private void UpdateCmdHandlers()
        {
            var handlers = new List<ICmdInvokeHandler>();
            if (customCmdHandler != null)
                handlers.Add(customCmdHandler);
            handlers.Add(new BrowserFunctionHandler(Window.GetWindow(this), this));
            var extendHandler = ServiceProvider.GetService<ICmdInvokeHandler>();
            if (extendHandler != null)
                handlers.Add(extendHandler);
            jsInvokeHandler.CmdHandlers = handlers;
            requestHandler.CmdHandlers = handlers;
        }

        private void BtnWebCopyUrl_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Browser.Address))
                Clipboard.SetText(Browser.Address);
        }

        private void BtnWebOpenBrowser_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Browser.Address))
                Process.Start(new ProcessStartInfo(Browser.Address) { UseShellExecute = true });
        }
    }
}
