/*
 * Shows a forced-update window that displays the new version and its description from
 * UpdateManager.Config and starts the platform download as soon as it is constructed. Download
 * progress feeds SuccessRate, which notifies the bound view. When the download ends, a successful
 * result caches the update and launches the update client, while a failed one clears the cache
 * files. Either way the application shuts down, and the close button also clears the cache before
 * shutting down.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.AutoUpdate
{
    /// <summary>
    /// Interaction logic for ForceUpdate.xaml
    /// </summary>
    public partial class ForceUpdate : Window, INotifyPropertyChanged
    {
        private const string SubKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{655A2DE6-C9A3-432E-951B-D773791C2653}_is1";//task万商中记录本系统在注册表中唯一标识

        private int successRate;

        public ForceUpdate()
        {
            InitializeComponent();
            // Binding to the window itself lets XAML bindings on SuccessRate refresh through
            // PropertyChanged.
            this.DataContext = this;
            WindowUtils.DragMoveEnable(this);
            VersionTip.Text = string.Format("V{0}版本更新内容：", UpdateManager.Config.UpdateVersion);
            // A null description falls back to an empty string.
            UpdateLog.Text = UpdateManager.Config.UpdateDesc ?? "";
            Downloader.DownloadPlatform(
                progress => {
                    // Progress goes through the setter so the bound display refreshes.
                    this.SuccessRate = progress;
                }, 
                complete => {
                    if (complete)
                    {
                        // The update is cached before the update client is started.
                        UpdateManager.CacheUpdate();
                        //静默升级客户端
                        UpdateManager.RunUpdateClient(UpdateClientType.UpdateClientType_Newest);
                        Application.Current.Shutdown();
                    }
                    else
                    {
                        //清空缓存
                        UpdateManager.ClearCacheFiles();
                        Application.Current.Shutdown();
                    }
                });
        }

        private void ClickClose(object sender, RoutedEventArgs e)
        {
            //清空缓存
            UpdateManager.ClearCacheFiles();
            Application.Current.Shutdown();
        }

        private void ClickMin(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        public int SuccessRate
        {
            get { return successRate; }
            set
            {
                // Notifies only on an actual change, so repeated reports of 40 raise one
                // notification.
                if (value != successRate)
                {
                    successRate = value;
                    OnPropertyChanged("SuccessRate");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            // The event is null while no handler is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
