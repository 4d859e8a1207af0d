using System;
using System.IO;
using CefSharp;
using Renveto.ZPVIP.Web.Handler;
using Xunit;

namespace Renveto.Tests.Web
{
    public class FileDownloadHandlerTests
    {
        private class Callback : IBeforeDownloadCallback
        {
            public string Path;
            public bool ShowDialog;
            public bool IsDisposed { get; private set; }
            public void Continue(string downloadPath, bool showDialog) { Path = downloadPath; ShowDialog = showDialog; }
            public void Dispose() { IsDisposed = true; }
        }

        [Fact]
        public void OnBeforeDownload_SavesUnderDownloadsWithoutOverwriting()
        {
            var home = Environment.GetEnvironmentVariable("HOME");
            var temp = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("HOME", temp);
            try
            {
                var downloads = Path.Combine(temp, "Downloads");
                Directory.CreateDirectory(downloads);
                File.WriteAllText(Path.Combine(downloads, "resume.pdf"), "");
                var handler = new FileDownloadHandler();
                DownloadItem fired = null;
                handler.OnBeforeDownloadFired += (s, item) => fired = item;
                var item = new DownloadItem { SuggestedFileName = "resume.pdf" };
                var callback = new Callback();

                handler.OnBeforeDownload(null, null, item, callback);

                Assert.Same(item, fired);
                Assert.Equal(Path.Combine(downloads, "resume(1).pdf"), callback.Path);
                Assert.True(callback.ShowDialog);
                Assert.True(callback.IsDisposed);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }
    }
}
