using System.Windows;

namespace Renveto.ZPVIP.UserControls
{
    /// <summary>
    /// 加载中 / 加载成功（隐藏）/ 加载失败（可重试）
    /// </summary>
    public partial class LoadingControl
    {
        public event RoutedEventHandler ClickRetry;

        /// <summary>
        /// Who started the current loading; OnLoadSuccess(tag) ends only its own.
        /// </summary>
        private string loadingTag;

        public LoadingControl()
        {
            InitializeComponent();
        }

        public void OnLoading()
        {
            OnLoading(null);
        }

        public void OnLoading(string tag)
        {
            loadingTag = tag;
            LoadingPanel.Visibility = Visibility.Visible;
            ErrorPanel.Visibility = Visibility.Collapsed;
            Visibility = Visibility.Visible;
        }

        public void OnLoadSuccess()
        {
            loadingTag = null;
            Visibility = Visibility.Collapsed;
        }

        public void OnLoadSuccess(string tag)
        {
            if (IsLoading() && tag == loadingTag)
            {
                OnLoadSuccess();
            }
        }

        public void OnLoadError()
        {
            loadingTag = null;
            LoadingPanel.Visibility = Visibility.Collapsed;
            ErrorPanel.Visibility = Visibility.Visible;
            Visibility = Visibility.Visible;
        }

        public bool IsLoading()
        {
            return Visibility == Visibility.Visible && LoadingPanel.Visibility == Visibility.Visible;
        }

        private void RetryButton_Click(object sender, RoutedEventArgs e)
        {
            ClickRetry?.Invoke(this, e);
        }
    }
}
