using System.Windows;
using Renveto.ZPVIP.AutoUpdate;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Protocol.TraceKeys;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Main
{
    /// <summary>
    /// 启动窗口：先检查升级，客户端可用时登录（自动登录或打开登录窗口），然后关闭
    /// </summary>
    public partial class LaunchWindow : Window
    {
        public LaunchWindow()
        {
            InitializeComponent();
            WindowUtils.DragMoveEnable(this);
            Log.Trace(MainTraceKeys.MAIN_LAUNCH_WINDOW_CREATE);
            Loaded += (sender, e) => UpdateManager.CheckAndStartUpdateClient(OnUpdateChecked);
        }

        /// <summary>
        /// Close：强制升级窗口已打开；Shutdown：已启动本地升级包
        /// </summary>
        private void OnUpdateChecked(CurrentClientStatus status)
        {
            if (status == CurrentClientStatus.CurrentClientStatus_Shutdown)
            {
                Application.Current.Shutdown();
            }
            else if (status == CurrentClientStatus.CurrentClientStatus_Close)
            {
                Close();
            }
            else
            {
                Login();
            }
        }

        /// <summary>
        /// 开启自动登录且未主动退出时，从恢复的 Cookie（CefHelper.init）读取登录态；否则打开登录窗口
        /// </summary>
        private void Login()
        {
            if (UserManager.AutoLogin && !UserManager.DoLogout)
            {
                UserManager.LoginResult += OnLoginResult;
                UserManager.LoadPassportInfoFromCookie();
                return;
            }
            LoginWindow.ShowWindow();
            Close();
        }

        /// <summary>
        /// 成功打开主界面；失败时 UserManager 退出登录，打开登录窗口并关闭其他窗口（包括本窗口）
        /// </summary>
        private void OnLoginResult(bool result)
        {
            UserManager.LoginResult -= OnLoginResult;
            if (result)
            {
                Utils.Utils.InvokeOnUIThread(() =>
                {
                    RouterManager.GetInstance().RouterHandler(RouterMap.MAIN, this);
                    Close();
                });
            }
        }
    }
}
