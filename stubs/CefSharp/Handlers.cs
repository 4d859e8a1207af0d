// Stands in for CefSharp: the browser, frame, request and handler interfaces with their argument types.
using System;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }
    }

    public interface IBrowser
    {
    }

    public interface IFrame
    {
        void ExecuteJavaScriptAsync(string code);
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading) { IsLoading = isLoading; }
        public bool IsLoading { get; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(string url) { Url = url; }
        public string Url { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(string url) { Url = url; }
        public string Url { get; }
    }

    public enum CefErrorCode
    {
        Aborted
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public string FailedUrl { get; }
        public CefErrorCode ErrorCode { get; }
    }

    public interface ILoadHandler
    {
        void OnLoadingStateChange(IWebBrowser chromiumWebBrowser, LoadingStateChangedEventArgs loadingStateChangedArgs);
        void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs);
        void OnFrameLoadEnd(IWebBrowser chromiumWebBrowser, FrameLoadEndEventArgs frameLoadEndArgs);
        void OnLoadError(IWebBrowser chromiumWebBrowser, LoadErrorEventArgs loadErrorArgs);
    }

    public enum CefJsDialogType
    {
        Alert,
        Confirm,
        Prompt
    }

    public interface IJsDialogCallback
    {
        void Continue(bool success, string userInput);
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);
        bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback);
        void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    [Flags]
    public enum CefContextMenuEditState
    {
        None = 0,
        CanPaste = 1
    }

    public enum CefMenuCommand
    {
    }

    public enum CefEventFlags
    {
    }

    public interface IContextMenuParams
    {
        string SelectionText { get; }
        CefContextMenuEditState EditStateFlags { get; }
    }

    public interface IMenuModel
    {
    }

    public interface IRunContextMenuCallback
    {
        bool IsDisposed { get; }
        void Cancel();
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public enum WindowOpenDisposition
    {
    }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IBrowserSettings
    {
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback
    {
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    /// <summary>
    /// Objects the page's script reaches by name.
    /// </summary>
    public class JavascriptObjectRepository
    {
        private readonly System.Collections.Generic.Dictionary<string, object> objects = new System.Collections.Generic.Dictionary<string, object>();

        public void Register(string name, object objectToBind, bool isAsync)
        {
            objects[name] = objectToBind;
        }
    }
}
