/*
 * A modal dialog that fetches a captcha image through the IM SDK, shows it, sends the typed code
 * for checking and closes with OK once the check passes. ShowDialog builds the window, blocks
 * until it closes and returns it so the caller can read Result. The constructor requests the first
 * captcha. The fetch callback decodes the image on the UI thread and only then remembers the
 * captcha info that the OK button needs. A failed check shows a toast and fetches a new captcha,
 * so Result stays Cancel unless a check succeeds.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Renveto.ZPVIP.Picture;
using Renveto.ZPVIP.UserControls.Alert;
using Renveto.ZPVIP.Utils;
using WChatSDKLib.IM;

namespace Renveto.IMUILib.Captcha
{
    public partial class CaptchaDialogWindow : Renveto.ZPVIP.UserControls.BaseResizeWindow
    {
        /// <summary>
        /// Blocks in window.ShowDialog until the dialog closes, then hands back the closed window
        /// so the caller can read Result; a null owner leaves the window unowned.
        /// </summary>
        public static CaptchaDialogWindow ShowDialog(Window owner) {
            var window = new CaptchaDialogWindow();
            if (owner != null)
                window.Owner = owner;

            window.ShowDialog();

            return window;
        }


        /// <summary>
        /// Private, so windows are only made through ShowDialog; the top, minimize and maximize
        /// buttons are hidden and the first captcha request goes out before the window is shown.
        /// </summary>
        private CaptchaDialogWindow()
        {
            InitializeComponent();
            Renveto.ZPVIP.Utils.WindowUtils.DragMoveEnable(Header);
            this.WindowButtonControl.TopButton.Visibility = System.Windows.Visibility.Hidden;
            this.WindowButtonControl.MinimizeButton.Visibility = System.Windows.Visibility.Hidden;
            this.WindowButtonControl.MaximizeButton.Visibility = System.Windows.Visibility.Hidden;

            // 获取验证码
            ImSdkMgr.Instance.Request.FetchCaptchaV2(OnResponseCaptcha, false, -1, "v2");
        }

        public MessageBoxResult Result { get; set; } = MessageBoxResult.Cancel;
        private CaptchaInfo _currentCaptchaInfo;

        private void OnResponseCaptcha(int errCode, string errMsg, CaptchaInfo captcha)
        {
            // Cleared first so the OK button does nothing until a new image has been decoded and
            // shown.
            _currentCaptchaInfo = null;

            // 清空验证码图片
            if (captcha == null || string.IsNullOrEmpty(captcha.PicBase64Data))
            {
                Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() => {
                    this.CaptchaImage.Source = null;
                });
                return;
            }

            Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() => {
                // If decoding yields null, the captcha info stays null, so a click on OK is
                // ignored until a reload succeeds.
                BitmapImage captchaImg = ImageUtils.ToBitmapImage(captcha.PicBase64Data);
                if (captchaImg != null)
                {
                    this.CaptchaImage.Source = captchaImg;
                    _currentCaptchaInfo = captcha;
                }
            });

        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed text is sent with the ResponseId of the captcha now on screen, which
            // ties the answer to that image.
            if (_currentCaptchaInfo != null)
            {
                // 提交验证码
                ImSdkMgr.Instance.Request.CheckCaptchaV2(CodeTextBox.Text.Trim(), _currentCaptchaInfo.ResponseId, OnCheckCaptchaResult);
            }
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void OnCheckCaptchaResult(int errCode, string errorMsg, string responseContent)
        {
            // Any non-zero code counts as a failed check; a fresh captcha is fetched with the same
            // arguments as the reload button.
            if (errCode != 0)
            {
                ToastWindow.Show("验证码校验失败");
                ImSdkMgr.Instance.Request.FetchCaptchaV2(OnResponseCaptcha, true, -1, "v2");
                return;
            }

            // Closing is marshalled to the UI thread, the same way the fetch callback updates the
            // image.
            Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
            {
                this.CloseDialog();
            });
        }


        private void CloseDialog()
        {
            // Result is set before Close so it is already OK when ShowDialog returns to the
            // caller.
            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        /// <summary>
        /// Passes true where the constructor passes false; the reply goes through the same
        /// OnResponseCaptcha path.
        /// </summary>
        private void ReloadCaptchaImage(object sender, RoutedEventArgs e)
        {
            ImSdkMgr.Instance.Request.FetchCaptchaV2(OnResponseCaptcha, true, -1, "v2");
        }
    }
}
