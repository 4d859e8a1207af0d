/*
 * Exposes methods that page script can call directly. jsInvoke runs a command synchronously and
 * returns its JSON result as a string, and jsAsycInvoke hands a command to asynchronous handlers
 * that answer later through a callback id. Two further methods force the browser's input-method
 * state on or off. Commands go to CmdHandlers in list order, and the first handler that returns
 * true claims them; CmdHandlers must be assigned before any call, because both invoke methods
 * enumerate it without a null check.
 */
using System;
using System.Windows.Input;
using CefSharp.Wpf;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Renveto.ZPVIP.Web.Handler
{
    class JavaScriptInvokeHandler
    {
        private readonly ChromiumWebBrowser browser;
        public IList<ICmdInvokeHandler> CmdHandlers { get; internal set; }

        public JavaScriptInvokeHandler(ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }

        /// <summary>
        /// Always returns a JSON object string: the claiming handler's Return, or "{}" when it set
        /// none or no handler matched, so the page cannot tell an unknown command from an empty
        /// result.
        /// </summary>
        public string jsInvoke(string cmd, string args)
        {
            //封装成 Json 解析对象
            var argsData = ParseArgsData(args);

            // One action without a callback id is shared by every handler, so Return is the only
            // way a result gets back here.
            var action = new JavaScriptAction(browser);

            foreach (var handler in CmdHandlers)
            {
                // uri is null because the call comes from script, not from a navigation.
                if (handler.OnInvoke(null, cmd, argsData, action))
                {
                    return action.Return == null ? JsonConvert.SerializeObject(new JObject()) :
                            JsonConvert.SerializeObject(action.Return);
                }
            }

            return JsonConvert.SerializeObject(new JObject());
        }

        private JObject ParseArgsData(string args)
        {
            try
            {
                args = UrlUtils.UrlDecode(args);
                // Arguments arrive URL-encoded. After decoding, an empty string becomes null, and
                // text that is not a JSON object also becomes null through the catch, so handlers
                // still run but see no args.
                return String.IsNullOrEmpty(args) ? null : JObject.Parse(args);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// JS方法注入到CefSharp
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="args"></param>
        /// <param name="callbackId"></param>
        public void jsAsycInvoke(string cmd, string args, string callbackId)
        {
            var argsData = ParseArgsData(args);

            foreach (var handler in CmdHandlers)
            {
                // Each handler gets a fresh action carrying callbackId. Nothing is returned to the
                // caller, and if no handler claims the command, the page's callback is never
                // invoked.
                if (handler.OnAsyncInvoke(null, cmd, argsData, new JavaScriptAction(browser, callbackId)))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Accepts and discards every message.
        /// </summary>
        public void log(string msg)
        {
        }

        /// <summary>
        /// 设置输入法可用
        /// </summary>
        public void setInputMethodEnable()
        {
            // Runs on the UI thread because these are input-method properties on the WPF browser
            // element. Each flag is first forced to false when it is true, so the final set is
            // always a false-to-true transition.
            Utils.Utils.InvokeOnUIThread(() => {
                if (InputMethod.GetIsInputMethodEnabled(browser))
                    InputMethod.SetIsInputMethodEnabled(browser, false);
                if (InputMethod.GetIsInputMethodSuspended(browser))
                    InputMethod.SetIsInputMethodSuspended(browser, false);
                InputMethod.SetIsInputMethodEnabled(browser, true);
                InputMethod.SetIsInputMethodSuspended(browser, true);});
        }

        /// <summary>
        /// 设置输入法不可用
        /// </summary>
        public void setInputMethodDisable()
        {
            // Mirror of the enable path: each flag is forced to true first if needed, so the final
            // assignment is always a true-to-false transition.
            Utils.Utils.InvokeOnUIThread(() => {
                if (!InputMethod.GetIsInputMethodEnabled(browser))
                    InputMethod.SetIsInputMethodEnabled(browser, true);
                if (!InputMethod.GetIsInputMethodSuspended(browser))
                    InputMethod.SetIsInputMethodSuspended(browser, true);
                InputMethod.SetIsInputMethodEnabled(browser, false);
                InputMethod.SetIsInputMethodSuspended(browser, false);
            });
        }
    }
}
