/*
 * Watches page loads only to log them: each loading-state change prints whether the browser is
 * loading and its current address, and every other load callback is left empty.
 */
using System;
using CefSharp;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Web.Handler
{
    class WebAddressLoadHandler : ILoadHandler
    {
        public void OnFrameLoadEnd(IWebBrowser chromiumWebBrowser, FrameLoadEndEventArgs frameLoadEndArgs)
        {

        }

        public void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs)
        {

        }

        public void OnLoadError(IWebBrowser chromiumWebBrowser, LoadErrorEventArgs loadErrorArgs)
        {

        }

        public void OnLoadingStateChange(IWebBrowser chromiumWebBrowser, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {
            // Marshalled to the UI thread because the browser's Address is read inside the log
            // line; the loading flag is captured from the event args.
            Utils.Utils.InvokeOnUIThread(() =>
            {
                Console.WriteLine("ChromiumWebBrowser.IsLoading: " + loadingStateChangedArgs.IsLoading + " Url: " + chromiumWebBrowser.Address);
            });
        }
    }

}
