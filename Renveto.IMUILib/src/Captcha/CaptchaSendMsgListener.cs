/*
 * Listens for message-send results. When a send fails with the captcha-required error code, it
 * opens a captcha dialog owned by the stored window on the UI thread. If that dialog closes with
 * OK, it resends the same message.
 */
using System;
using System.Windows;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using Renveto.ZPVIP.Utils;

namespace Renveto.IMUILib.Captcha
{
    public class CaptchaSendMsgListener : ISendMsgListener
    {
        readonly Window window;

        public CaptchaSendMsgListener(Window window)
        {
            this.window = window;
        }

        #region ISendMsgListener成员
        public void OnAfterSaveMsg(ImMessage msg, int errCode)
        {
            //不处理
        }

        public void OnSendMsgResult(ImMessage msg, int errCode)
        {
            // Any other error code, including success, is ignored, so the dialog appears only for
            // this one failure.
            if (ErrCodeHelper.Code(ErrCode.API_NEED_GET_CAPTCHA_FIAL) == errCode)
            {
                Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                {
                    CaptchaDialogWindow captcha = CaptchaDialogWindow.ShowDialog(window);
                    if (MessageBoxResult.OK.Equals(captcha.Result))
                    {
                        ImSdkMgr.Get().Messenger.ReSendMsg(msg, null);
                    }
                }, 10);
            }
        }
        #endregion

    }
}
