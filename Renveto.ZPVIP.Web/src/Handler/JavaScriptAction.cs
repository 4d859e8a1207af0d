/*
 * Carries the result of a native command back to the page that issued it. A synchronous caller
 * reads Return, while an asynchronous handler calls Callback. Callback serialises the result,
 * URL-encodes it and runs window.onAppCallback with the callback id in the browser's focused
 * frame, or in its main frame when none has focus. The browser is held weakly, so a pending action
 * does not keep a closed browser alive; once the browser is collected, the action simply does
 * nothing.
 */
using System;
using CefSharp;
using CefSharp.Wpf;
using Renveto.ZPVIP.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renveto.ZPVIP.Web.Handler
{
    public class JavaScriptAction
    {
        private readonly WeakReference<ChromiumWebBrowser> browserRef;
        public readonly string callbackId;
        private readonly Action<JObject> _callback;

        public Action<JObject> Callback => _callback;

        /// <summary>
        /// Set by a synchronous handler; JavaScriptInvokeHandler.jsInvoke serialises it, or sends
        /// {} when it stays null.
        /// </summary>
        public JObject Return { get; set; }

        public JavaScriptAction(ChromiumWebBrowser browser, string callbackId)
        {
            browserRef = new WeakReference<ChromiumWebBrowser>(browser);
            this.callbackId = callbackId;
            _callback = OnCallback;
        }

        public JavaScriptAction(ChromiumWebBrowser browser) : this(browser, null)
        {
        }


        private void OnCallback(JObject result)
        {
            // Actions built with the one-argument constructor have no id, so they only log and
            // cannot call back.
            if (string.IsNullOrEmpty(callbackId))
            {
                Console.WriteLine("JavaScriptAction.OnCallback code = null");
                return;
            }

            if (browserRef.TryGetTarget(out ChromiumWebBrowser browser))
            {
                // URL-encoding keeps quotes and backslashes in the JSON from breaking the
                // double-quoted string literal built below; a null result sends an empty string.
                var data = result == null ? "" : UrlUtils.UrlEncode(JsonConvert.SerializeObject(result));
                // Serialising callbackId with JsonConvert turns it into a quoted, escaped
                // JavaScript string literal.
                var code = "(window.onAppCallback(" + JsonConvert.SerializeObject(callbackId) + ",\"" + data + "\"))();";

                Console.WriteLine("JavaScriptAction.OnCallback code = " + code);

                var frame = GetCurrentFrame(browser);
                frame?.ExecuteJavaScriptAsync(code);
            }
        }

        private static IFrame GetCurrentFrame(ChromiumWebBrowser browser)
        {
            var focusedFrame = browser.GetFocusedFrame();
            return focusedFrame ?? browser.GetMainFrame();
        }

        public ChromiumWebBrowser Browser()
        {
            if (browserRef.TryGetTarget(out ChromiumWebBrowser browser))
            {
                return browser;
            }

            return null;
        }
    }
}
