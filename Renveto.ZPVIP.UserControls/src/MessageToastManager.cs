using System.Windows;
using Renveto.ZPVIP.UserControls.Alert;

namespace Renveto.ZPVIP.UserControls
{
    /// <summary>
    /// 提示：ShowMessage 为自动消失的 Toast，Alert 为单按钮或双按钮的消息框
    /// </summary>
    public static class MessageToastManager
    {
        public static void ShowMessage(string msg)
        {
            ToastWindow.Show(msg);
        }

        public static void ShowMessage(string msg, Window owner)
        {
            ToastWindow.Show(msg, owner);
        }

        /// <summary>
        /// 单按钮，模态
        /// </summary>
        public static void ShowAlertMessageDialog(string title, string msg, string buttonText, ButtonClickEventHandler click, bool topmost)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            Utils.Utils.InvokeOnUIThread(() =>
            {
                new MessageBoxWindow(title, msg, buttonText, click) { Topmost = topmost }.ShowDialog();
            });
        }

        /// <summary>
        /// 双按钮，非模态；回调 index 0 为左按钮，1 为右按钮
        /// </summary>
        public static void ShowMutiSelectAlertMessage(string title, string msg, string leftButtonText, string rightButtonText, ButtonClickEventHandler click, bool topmost)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            Utils.Utils.InvokeOnUIThread(() =>
            {
                new MessageBoxWindow(title, msg, leftButtonText, rightButtonText, click) { Topmost = topmost }.Show();
            });
        }

        /// <summary>
        /// 双按钮，模态
        /// </summary>
        public static void ShowMutiSelectAlertMessageDialog(string title, string msg, string leftButtonText, string rightButtonText, ButtonClickEventHandler click, bool topmost)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            Utils.Utils.InvokeOnUIThread(() =>
            {
                new MessageBoxWindow(title, msg, leftButtonText, rightButtonText, click) { Topmost = topmost }.ShowDialog();
            });
        }
    }
}
