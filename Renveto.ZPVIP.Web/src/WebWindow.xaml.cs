using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Web
{
    /// <summary>
    /// 在新窗口中打开网页
    /// </summary>
    public partial class WebWindow : BaseResizeWindow, WindowButtonControlOwner
    {
        public static void Show(string url)
        {
            Utils.Utils.InvokeOnUIThread(() =>
            {
                var window = new WebWindow();
                window.Show();
                window.Activate();
                window.BrowserControl.Browser.Address = url;
            });
        }

        private WebWindow()
        {
            InitializeComponent();
            WindowUtils.DragMoveEnable(BrowserControl.ControlBar);
            WindowUtils.DoubleClickToWindowMax(BrowserControl.ControlBar);
        }

        public WindowButtonControl GetWindowButtonControl()
        {
            return WindowButton;
        }
    }
}
