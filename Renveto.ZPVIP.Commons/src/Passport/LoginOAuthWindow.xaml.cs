using Renveto.ZPVIP.Commons.Passport.Handler;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.Utils;
using System.Windows;

namespace Renveto.ZPVIP.Commons.Passport
{
    /// <summary>
    /// 第三方授权登录窗口
    /// </summary>
    public partial class LoginOAuthWindow : BaseResizeWindow, WindowButtonControlOwner
    {
        public static void ShowWindow(Window owner, string url, string type, int width, int height)
        {
            LoginOAuthWindow window = new LoginOAuthWindow();
            window.Owner = owner;
            window.Width = width;
            window.Height = height;
            window.Show();
            window.Activate();
            window.webControl.Browser.Address = url;
            Log.Trace("user_login_oauth_show", type);
        }

        private LoginOAuthWindow()
        {
            this.InitializeComponent();
            // 授权页的登录结果交给这个处理器，它会关闭本窗口
            webControl.CustomCmdHandler = new LoginOAuthResultCmdHandler(this);
            WindowUtils.DragMoveEnable(webControl.ControlBar);
        }

        public WindowButtonControl GetWindowButtonControl()
        {
            return WindowButton;
        }
    }
}
