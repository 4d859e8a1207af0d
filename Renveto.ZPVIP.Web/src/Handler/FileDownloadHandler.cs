/*
 * Lets the browser download files into the app's Downloads folder. Before each download it raises
 * OnBeforeDownloadFired with the item, then continues the download to a path built from the
 * suggested file name, and every progress update is forwarded through OnDownloadUpdatedFired.
 */
using System;
using CefSharp;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Web.Handler
{
    class FileDownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;

        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            OnBeforeDownloadFired?.Invoke(this, downloadItem);

            // Continue is called only on a live callback; a callback that is already disposed
            // leaves the download unanswered. The using block disposes the callback after
            // Continue, and the true argument shows the save dialog pre-filled with that path.
            if (!callback.IsDisposed)
            {
                using (callback)
                {
                    var saveDownloadPath = FolderHelper.GetFileSavePath(FolderHelper.Downloads, downloadItem.SuggestedFileName);
                    callback.Continue(saveDownloadPath, true);
                }
            }
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            OnDownloadUpdatedFired?.Invoke(this, downloadItem);
        }

    }
}
