/*
 * Downloads an update package in the background with a static WebClient, and reports percent
 * progress and a success flag to callbacks on the WPF UI thread. DownloadPlatform stores the
 * callbacks, tears down any earlier client through CancelUpdate, starts a network watchdog, and
 * writes the package into a fresh random temp folder whose path is kept in
 * UpdateConfig.UpdateDownFile. When the watchdog reports that the network is back, cached files
 * are cleared and the whole download starts again. All state is static, so only one download is
 * tracked at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.ComponentModel;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.AutoUpdate
{
    /// <summary>
    /// 下载升级包
    /// </summary>
    public class Downloader
    {
        /// <summary>
        /// The callbacks are kept in static fields so that a restart triggered by the watchdog can
        /// pass the same ones back into DownloadPlatform.
        /// </summary>
        private static Action<int> _progress;
        private static Action<bool> _complete;
        private static WebClient _webclient;
        private static bool NetworkAvailable;
        private static NetStatusWatchDog netStatusWatchDog { get; set; }
        public static void DownloadPlatform(Action<int> progress, Action<bool> complete)
        {
            _complete = complete;
            _progress = progress;
            // The old client's handlers are removed before its cancel completes, so a cancelled
            // earlier download never reaches _complete.
            CancelUpdate();
            netStatusWatchDog = new NetStatusWatchDog(1000);
            netStatusWatchDog.NetAvailableChangedEvents += OnNetAvailableChanged;
            _webclient = new WebClient();
            _webclient.DownloadProgressChanged += OnDownloadProgressChanged;
            _webclient.DownloadFileCompleted += OnDownloadFileCompleted;
            // Each call picks a new random subfolder, so a restarted download writes to a
            // different path from the attempt before it.
            UpdateConfig.UpdateDownFile =
                Path.Combine(Path.GetTempPath(), "vendor.zenlelia\\" + Path.GetRandomFileName() + "\\");
            if (!Directory.Exists(UpdateConfig.UpdateDownFile))
            {
                try
                {
                    Directory.CreateDirectory(UpdateConfig.UpdateDownFile);
                }
                catch
                {
                    ;
                }
            }
            var path = UpdateConfig.UpdateDownFile + "\\" + UpdateManager.Config.FileName;
            DownLoadFile(UpdateManager.Config.UpdateUrl, path);
        }

        private static void OnNetAvailableChanged(bool available)
        {
            // A restart happens only on a change from unavailable to available. The field starts
            // false, so a first report of available also takes this path.
            if (available && NetworkAvailable == false)
            {
                UpdateManager.ClearCacheFiles();
                DownloadPlatform(_progress, _complete);
            }
            NetworkAvailable = available;
        }

        //开始下载
        private static void DownLoadFile(string remotePath, string localPath)
        {
            _webclient.DownloadFileAsync(new Uri(remotePath), localPath);
        }
        //获取进度
        private static void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            var progress = e.ProgressPercentage;
            Console.WriteLine("下载进度：" + progress);
            Application.Current.Dispatcher.Invoke(() =>
            {
                _progress?.Invoke(progress);
            });

        }
        //下载完成
        private static void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A WebException while offline reports nothing and leaves recovery to the watchdog
            // restart. A cancelled download also reports nothing. Any other ending reports true
            // only when Error is null.
            if (e.Error is WebException && !NetworkUtils.IsConnected())
            {
                Console.WriteLine("网络异常，等待重连");
            }
            else if (!e.Cancelled)
            {
                DownloadFileBlock(e.Error == null);
            }
        }
        //通知下载完成
        private static void DownloadFileBlock(bool complete)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                _complete?.Invoke(complete);
            });
        }
        //取消升级下载
        public static void CancelUpdate()
        {
            if (_webclient != null)
            {
                _webclient.CancelAsync();
                _webclient.DownloadProgressChanged -= OnDownloadProgressChanged;
                _webclient.DownloadFileCompleted -= OnDownloadFileCompleted;
                _webclient = null;
            }
            if (netStatusWatchDog != null)
            {
                netStatusWatchDog.NetAvailableChangedEvents -= OnNetAvailableChanged;
            }
        }
    }
}
