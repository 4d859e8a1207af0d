/*
 * Code-behind for the settings home page. Tab buttons swap pages into TabFrame. Each page is
 * created the first time its tab is opened and then reused, so its controls keep their state
 * between tab switches. The general tab is checked at start, and its red-dot tip follows
 * UpdateManager's new-version flag.
 */
using System.Windows;
using System.Windows.Media;
using Renveto.ZPVIP.AutoUpdate;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Web;

namespace Renveto.ZPVIP.Main.Pages
{
    /// <summary>
    /// 用户设置首页
    /// </summary>
    public partial class SettingsPage : BasePage
    {
        /// <summary>
        /// These stay null until their tab is first opened. After that, the same instance is shown
        /// every time.
        /// </summary>
        private SettingNormalPage normalPage;
        private SettingAccountPage accountPage;
        private SettingFeedbackPage feedbackPage;
        private WebBrowserPage aiPage;

        public SettingsPage()
        {
            InitializeComponent();
            // Hidden keeps the tip's layout space, so the tab labels do not shift when it appears.
            CommonSet_Tip.Visibility = UpdateManager.Config.IsNewVersion ? Visibility.Visible : Visibility.Hidden;
            AISet_Tip.Visibility = Visibility.Hidden;
            AccountSet_Tip.Visibility = Visibility.Hidden;
            //标题条拖动效果
            WindowUtils.DragMoveEnable(PageTitle);
            WindowUtils.DoubleClickToWindowMax(PageTitle);
            Btn_Gens.IsChecked = true;
        }

        private void Btn_Gens_Click(object sender, RoutedEventArgs e)
        {
            if (normalPage == null)
            {
                normalPage = new SettingNormalPage();
            }
            TabFrame.Content = normalPage;
            ZLog.Log.Trace("common_setting_page_show");
        }

        private void Btn_Account_Click(object sender, RoutedEventArgs e)
        {
            if (accountPage == null)
                accountPage = new SettingAccountPage();
            TabFrame.Content = accountPage;
            ZLog.Log.Trace("account_setting_page_show");
        }

        private void Btn_Feedback_Click(object sender, RoutedEventArgs e)
        {
            if (feedbackPage == null)
                feedbackPage = new SettingFeedbackPage();
            TabFrame.Content = feedbackPage;
            ZLog.Log.Trace("feedback_setting_page_show");
        }

        private void Btn_Ai_Click(object sender, RoutedEventArgs e)
        {
            if (aiPage == null)
            {
                WebBrowserPage webPage = new WebBrowserPage();
                // The AI page is configured only once. Its address, hidden extra bar and light
                // grey (246, 246, 246) window-button background are set when it is created.
                webPage.BrowserControl.Browser.Address = "https://employer.example/IntelligentHR#/aihrAbilities/reply";
                webPage.BrowserControl.MoreControlBar.Visibility = System.Windows.Visibility.Collapsed;
                webPage.WindowButton.Background = new SolidColorBrush(Color.FromRgb(246, 246, 246));
                // The browser's control bar is made the drag and double-click-to-maximize handle,
                // because the embedded page covers this page's own title area.
                WindowUtils.DragMoveEnable(webPage.BrowserControl.ControlBar);
                WindowUtils.DoubleClickToWindowMax(webPage.BrowserControl.ControlBar);
                aiPage = webPage;
            }
            TabFrame.Content = aiPage;
            ZLog.Log.Trace("ai_setting_page_show");
        }
    }
}
