using System.Windows;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.UserControls;

namespace Renveto.ZPVIP.Main.Pages
{
    /// <summary>
    /// 意见反馈：上传日志
    /// </summary>
    public partial class SettingFeedbackPage : BasePage
    {
        public SettingFeedbackPage()
        {
            InitializeComponent();
        }

        private void Upload_Click(object sender, RoutedEventArgs e)
        {
            RouterManager.GetInstance().RouterHandler(RouterMap.ZLOG_UPLOAD_LOG);
            MessageToastManager.ShowMessage("日志已提交，感谢您的反馈！");
        }
    }
}
