using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using Prism.Events;
using Renveto.IMUILib;
using Renveto.IMUILib.Events;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Main.Pages;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Protocol.TraceKeys;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.User;
using Renveto.ZPVIP.UserControls;

namespace Renveto.ZPVIP.Main
{
    /// <summary>
    /// 主界面：左侧标签（聊天、我的、设置），右侧 Frame 放标签的页面
    /// </summary>
    public partial class MainWindow : BaseResizeWindow
    {
        private static MainWindow instance;

        private readonly Dictionary<EnumMainWindowTab, BasePage> pages = new Dictionary<EnumMainWindowTab, BasePage>();

        public static void ShowWindow()
        {
            ShowWindow(EnumMainWindowTab.EnumMainTab_None, null);
        }

        /// <summary>
        /// 显示主界面并切到 tab；None 保持当前标签（首次为聊天）。data 交给页面，如聊天页打开的会话；未登录时显示登录窗口
        /// </summary>
        public static void ShowWindow(EnumMainWindowTab tab, string data)
        {
            if (!UserManager.IsLogin())
            {
                LoginWindow.ShowWindow();
                return;
            }
            if (instance == null)
            {
                instance = new MainWindow();
                AppInfo.MainWindow = instance;
            }
            if (instance.WindowState == WindowState.Minimized)
            {
                instance.WindowState = WindowState.Normal;
            }
            instance.Show();
            instance.Activate();
            if (tab == EnumMainWindowTab.EnumMainTab_None)
            {
                if (instance.MainFrame.Content != null)
                {
                    return;
                }
                tab = EnumMainWindowTab.EnumMainTab_IM;
            }
            instance.ShowPage(tab, data);
        }

        private MainWindow()
        {
            InitializeComponent();
            Log.Trace(MainTraceKeys.MAIN_MAIN_WINDOW_CREATE);
        }

        private void ShowPage(EnumMainWindowTab tab, string data)
        {
            BasePage page;
            if (!pages.TryGetValue(tab, out page))
            {
                if (tab == EnumMainWindowTab.EnumMainTab_User)
                    page = new UserPage();
                else if (tab == EnumMainWindowTab.EnumMainTab_Setting)
                    page = new SettingsPage();
                else
                    page = new IMPage();
                pages[tab] = page;
            }
            foreach (RadioButton button in TabBar.Children)
            {
                button.IsChecked = tab.Equals(button.Tag);
            }
            AppInfo.CurrentTab = tab;
            if (page is IMPage)
            {
                ((IMPage)page).routeData = data;
            }
            MainFrame.Content = page;
            page.OnAddToFrame();
            if (page is IMPage)
            {
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<ChatTabActivateEvent>().Publish();
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<ChatActivatedEvent>().Publish();
        }

        private void Tab_Click(object sender, RoutedEventArgs e)
        {
            ShowPage((EnumMainWindowTab)((RadioButton)sender).Tag, null);
        }

        /// <summary>
        /// 登录状态下关闭：设置为 min 时隐藏到托盘，否则关闭窗口并退出程序（OnClosed）；退出登录时只关闭窗口
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (UserManager.IsLogin() && DBPublicModelManager.GetInstance().StringValuelForKey("main_panel_control") == "min")
            {
                e.Cancel = true;
                Hide();
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            instance = null;
            if (UserManager.IsLogin())
            {
                Application.Current.Shutdown();
            }
        }
    }
}
