/*
 * Replaces the browser's JavaScript alert and confirm boxes with the app's own dialogs, while
 * prompt and any other dialog type keep the browser's default behaviour.
 */
using System.Windows;
using CefSharp;
using CefSharp.Wpf;

namespace Renveto.ZPVIP.Web.Handler
{
    class WebDialogHandler : IJsDialogHandler
    {
        private readonly ChromiumWebBrowser browser;
        public WebDialogHandler(ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }

        public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
        {
            return true;
        }

        public void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            switch (dialogType)
            {
                case CefJsDialogType.Alert:
                    // The app dialog is shown first. Setting suppressMessage and returning false
                    // then tells the browser the alert is done, so no native box appears and the
                    // callback is not needed.
                    UserControls.Alert.Dialog.ShowOK(messageText);
                    suppressMessage = true;
                    return false;
                case CefJsDialogType.Confirm:
                    // Yes maps to confirm() returning true, and any other answer maps to false;
                    // returning true marks the dialog as answered through callback.
                    if (UserControls.Alert.Dialog.ShowYesNo(messageText, "提示", "确定", "取消") == MessageBoxResult.Yes)
                    {//确认
                        callback.Continue(true, string.Empty);
                        suppressMessage = false;
                        return true;
                    }
                    else
                    {//取消
                        callback.Continue(false, string.Empty);
                        suppressMessage = false;
                        return true;
                    }
                // Returning false without suppressing hands prompt and unknown dialog types back
                // to the browser's default handling.
                case CefJsDialogType.Prompt:
                default:
                    return false;
            }

        }

        public void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }
}
