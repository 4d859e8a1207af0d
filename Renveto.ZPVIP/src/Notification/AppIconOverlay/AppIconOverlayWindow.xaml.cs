using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Renveto.ZPVIP.Router;

namespace Renveto.ZPVIP.Notification.AppIconOverlay
{
    /// <summary>
    /// 未读会话列表，显示在托盘上方；鼠标不在窗口上时3秒内关闭
    /// </summary>
    public partial class AppIconOverlayWindow : Window
    {
        private readonly string _clickRouterPath;
        private readonly DispatcherTimer _closeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        public AppIconOverlayWindow(List<MsgItem> items, int totalUnRead, string clickRouterPath)
        {
            InitializeComponent();
            _clickRouterPath = clickRouterPath;
            TotalText.Text = $"{totalUnRead}条未读消息";
            ItemList.ItemsSource = items;

            Loaded += (s, e) =>
            {
                Left = SystemParameters.WorkArea.Right - ActualWidth - 10;
                Top = SystemParameters.WorkArea.Bottom - ActualHeight - 10;
            };
            _closeTimer.Tick += (s, e) =>
            {
                if (!IsMouseOver) Close();
            };
            Closed += (s, e) => _closeTimer.Stop();
            _closeTimer.Start();
        }

        private void Total_Click(object sender, MouseButtonEventArgs e)
        {
            Open(_clickRouterPath);
        }

        private void Item_Click(object sender, MouseButtonEventArgs e)
        {
            Open(((MsgItem)((FrameworkElement)sender).DataContext).ClickRouterPath);
        }

        private void Open(string routerPath)
        {
            RouterManager.GetInstance().RouterHandler(routerPath);
            Close();
        }
    }
}
