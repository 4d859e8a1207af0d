/*
 * A dialog whose message and button text depend on the update state. Its button acts on the state
 * UpdateManager reports at click time, not on the constructor arguments.
 */
using System.Windows;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.AutoUpdate
{
    /// <summary>
    /// UpdateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateDialog : Window
    {
        public UpdateDialog(bool newVersion, bool isLocalVersion)
        {
            InitializeComponent();
            WindowUtils.DragMoveEnable(this);
            // A package that is already downloaded takes precedence over newVersion. The dialog
            // then only informs the user.
            if (isLocalVersion)
            {
                Title.Text = "您已下载最新版本，下次打开客户端时生效";
                BtnContent.Content = "知道了";
            }
            else if (newVersion)
            {
                Title.Text = "检测到最新版本，请您更新客户端后再使用";
                BtnContent.Content = "更新";
            }
            else
            {
                Title.Text = "当前已是最新版本";
                BtnContent.Content = "知道了";
            }
        }

        private void ClickClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The state is checked again here. Only the case with no local package and a newer server
        /// version opens the manual download window. Every other case just closes the dialog.
        /// </summary>
        private void BtnContent_Click(object sender, RoutedEventArgs e)
        {
            if (UpdateManager.CheckLocalVersion())
            {
                this.Close();
            }
            else if (UpdateManager.Config.IsNewVersion)
            {
                UpdateManager.RunUpdateClientManual();
                this.Close();
            }
            else
            {
                this.Close();
            }
        }
    }
}
