using System.Windows;
using Renveto.ZPVIP.UserControls.Windows;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.UserControls
{
    /// <summary>
    /// 窗口右上角的置顶、最小化、最大化和关闭按钮，作用于所在窗口
    /// </summary>
    public partial class WindowButtonControl
    {
        public WindowButtonControl()
        {
            InitializeComponent();
        }

        private void TopButton_Click(object sender, RoutedEventArgs e)
        {
            // The handler reads the window handle when built, so it is built on click, after the
            // window has one.
            new WindowTopHandler(WindowUtils.GetWindow(this)).SwitchTopmost();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowUtils.ToMinimize(this);
        }

        private void MaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowUtils.SwitchMaximize(this);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            WindowUtils.Close(this);
        }
    }
}
