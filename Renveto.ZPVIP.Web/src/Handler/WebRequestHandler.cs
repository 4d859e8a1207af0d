/*
 * Filters navigations. A URL with the zpvip scheme is treated as a native command rather than a
 * page: it is routed to CmdHandlers and the navigation is cancelled. Any other URL is offered to
 * UrlInterceptor before normal browsing. The command name comes from the URL path and its
 * arguments from the JSON in the data query parameter. CmdHandlers must be set before a zpvip URL
 * arrives, because InvokeCmd enumerates it without a null check.
 */
using System;
using System.Collections.Generic;
using CefSharp;
using CefSharp.Handler;
using CefSharp.Wpf;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Handler;
using Utils = Renveto.ZPVIP.Utils.Utils;
using Newtonsoft.Json.Linq;

namespace Renveto.ZPVIP.Web.Handler
{
    public class WebRequestHandler : RequestHandler
    {
        public const String SCHEME_ZPVIP = "zpvip";

        private readonly ChromiumWebBrowser browser;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="browser"></param>
        public WebRequestHandler(ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }


        internal IList<ICmdInvokeHandler> CmdHandlers { get; set; }

        internal IUrlInterceptor UrlInterceptor { get; set; }
        
        protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            var uri = new Uri(request.Url);
            var scheme = uri.Scheme.ToLower();
            if (SCHEME_ZPVIP.Equals(scheme))
            {
                OnZpVipSchemeInvoke(uri);
                // Navigation is cancelled whether or not any handler claimed the command.
                return true;
            }
            // A true from the interceptor cancels the navigation; otherwise the base handler
            // decides.
            return InterceptUrl(uri) || base.OnBeforeBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect);
        }

        /// <summary>
        /// 处理URL拦截
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private bool InterceptUrl(Uri uri)
        {
           // Without an interceptor, nothing is blocked.
           return UrlInterceptor != null && UrlInterceptor.Intercept(uri);
        }

        /// <summary>
        /// 处理原生的命令
        /// </summary>
        /// <param name="uri"></param>
        private void OnZpVipSchemeInvoke(Uri uri)
        {
            // A path of "/zpvip_browser_window_max" becomes the command
            // "zpvip_browser_window_max"; an empty path or a bare "/" is ignored.
            var command = uri.LocalPath;
            if (String.IsNullOrEmpty(command) || "/".Equals(command))
                return;
            if (command.StartsWith("/"))
                command = command.Substring(1);

            var query = UrlUtils.ParseQuery(uri.Query);
            var args = query["data"];

            InvokeCmd(uri, command, args);
        }

        /// <summary>
        /// 动作处理
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="cmd"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool InvokeCmd(Uri uri, string cmd, string args)
        {
            JObject argsData;
            try
            {
                argsData = String.IsNullOrEmpty(args) ? null : JObject.Parse(args);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                // data 不是 JSON 对象时不执行命令
                return false;
            }

            // The action has no callback id and its Return is never read, so handlers reached this
            // way cannot send a result back to the page.
            var action = new JavaScriptAction(browser);
            foreach (var handler in CmdHandlers)
            {
                // The first handler to claim the command stops the loop; OnZpVipSchemeInvoke does
                // not use the false result.
                if (handler.OnInvoke(uri, cmd, argsData, action))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
