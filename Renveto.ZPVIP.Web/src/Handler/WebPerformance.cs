/*
 * Times each frame load by URL. The start counter is read as soon as the load begins and then
 * recorded on the UI thread. When the frame finishes, the elapsed duration for that same URL is
 * logged together with the host window's type and the browser address. Both steps touch the timer
 * state only on the UI thread.
 */
using CefSharp;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;
using Newtonsoft.Json.Linq;

namespace Renveto.ZPVIP.Web.Handler
{
    public class WebPerformance : PerformanceTimer
    {
        public void OnFrameLoadStart(IWebBrowser browser, FrameLoadStartEventArgs args)
        {
            // The counter is read before dispatching, so UI-thread delays are not counted in the
            // measured load time.
            PerformanceTimer.QueryPerformanceCounter(out long time);

            Utils.Utils.InvokeOnUIThread(() =>
            {
                Start(args.Url, time);
            });
        }

        public void OnFrameLoadEnd(IWebBrowser browser, FrameLoadEndEventArgs args)
        {
            Utils.Utils.InvokeOnUIThread(() =>
            {
                double interval = Duration(args.Url);
                Log.Debug($"[Performance][Window:{GetWindowType(browser)}][Url:{browser.Address}][Duration:{interval}]");
            });
        }

        private string GetWindowType(IWebBrowser browser)
        {
            System.Windows.Window window = null;
            if (browser is CefSharp.Wpf.ChromiumWebBrowser)
            {
                window = WindowUtils.GetWindow(((CefSharp.Wpf.ChromiumWebBrowser)browser));
            }
            if (window != null)
            {
                return window.GetType().ToString();
            }

            // Empty when the browser is not a WPF ChromiumWebBrowser or has no window.
            return "";
        }


    }
}
