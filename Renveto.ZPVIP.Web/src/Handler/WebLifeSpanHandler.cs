/*
 * Decides what happens when a page tries to open a popup. Links into the payment-center host keep
 * the browser's own popup, and every other target is opened in the app's WebWindow instead.
 */
using System;
using CefSharp;

namespace Renveto.ZPVIP.Web.Handler
{
    class WebLifeSpanHandler : ILifeSpanHandler
    {
        public bool PopupNewWindow { get; set; } = true;

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            // Lowercasing makes the prefix check case-insensitive, so an upper-case scheme or host
            // still matches.
            var url = targetUrl.ToLower();
            if (url.StartsWith("http://paycenter.example") || url.StartsWith("https://paycenter.example"))
            {
                // false lets the browser create its own popup window for these URLs.
                return false;
            }
         
            // The original targetUrl, not the lowercased copy, is passed on; returning true
            // cancels the browser's popup.
            WebWindow.Show(targetUrl);
            return true;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            // false lets the browser close normally.
            return false;
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }

}
