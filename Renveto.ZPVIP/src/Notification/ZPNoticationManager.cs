using Renveto.IMUILib.SystemMsg.Events;
using Renveto.IMUILib.SystemMsgr;
using Renveto.IMUILib.Utils;
using Renveto.ZPVIP.AutoUpdate;
using Renveto.ZPVIP.Main;
using Renveto.ZPVIP.Notification.Convertor;
using Renveto.ZPVIP.Notification.Message;
using Renveto.ZPVIP.Notification.Models;
using Renveto.ZPVIP.Router;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Msg;

namespace Renveto.ZPVIP.Notification
{
    /// <summary>
    /// 通知管理：托盘、消息弹框、未读闪烁
    /// </summary>
    public static class ZPNoticationManager
    {
        /// <summary>
        /// 最近提醒过的未读消息，聊天列表每次变化都会再通知一次同一条
        /// </summary>
        private static long _lastUnReadMsgId;

        /// <summary>
        /// 启动时（beforeLogin）只创建托盘；登录后开启弹框并监听未读聊天和系统消息
        /// </summary>
        public static void Initialized(bool beforeLogin)
        {
            if (beforeLogin)
            {
                NotifyTaskBar.Initialized();
                return;
            }

            NotifyToastMessage.Initialized();

            // 重新登录时先移除，避免重复监听
            NotifyUtil.UnReadMessageNotified -= OnUnReadMessage;
            NotifyUtil.UnReadMessageNotified += OnUnReadMessage;
            SystemMessageManager.GetInstance().ReceivedMessage -= OnReceivedSystemMessage;
            SystemMessageManager.GetInstance().ReceivedMessage += OnReceivedSystemMessage;
        }

        /// <summary>
        /// 未读聊天：null 表示全部已读
        /// </summary>
        private static void OnUnReadMessage(ImMessage msg)
        {
            if (msg == null)
            {
                NotifyChanged(null, null);
                return;
            }
            if (msg.MsgId == _lastUnReadMsgId) return;
            _lastUnReadMsgId = msg.MsgId;

            ImSdkMgr.UserDataMgr.FetchUserInfo(msg.OtherUser, info =>
            {
                NotifyChanged(null, new NotifyChangedEventArgs(new ImMessageConvertor(info).Convert(msg)));
            });
        }

        internal static void OnReceivedSystemMessage(object sender, ReceivedMessageEventArgs e)
        {
            NotifyChanged(sender, new NotifyChangedEventArgs(new SystemMessageConvertor().Convert(e.Message)));
        }

        /// <summary>
        /// 通知变化：有新通知时弹框（聊天同时闪烁），没有通知时停止闪烁
        /// </summary>
        public static void NotifyChanged(object sender, NotifyChangedEventArgs args)
        {
            var info = args?.NotifyInfo;
            if (info == null)
            {
                NotifyTaskBar.StopFlashing();
                return;
            }

            if (info.Type == NotifyType.IM)
                Utils.Utils.InvokeOnUIThread(NotifyTaskBar.StartFlashing);

            NotifyToastMessage.ShowMessage(info);
        }

        /// <summary>
        /// 点击托盘图标：有未读闪烁时打开聊天，否则打开主界面
        /// </summary>
        public static void IconClick()
        {
            if (UpdateManager.IsForceUpdating)
            {
                UpdateManager.ActivateForceWindow();
                return;
            }

            if (NotifyFlashingManager.IsFlashing)
                RouterManager.GetInstance().RouterHandler("zpvip://native/main/im");
            else
                MainWindow.ShowWindow();

            NotifyChanged(null, null);
        }

        /// <summary>
        /// 退出时释放弹框和托盘
        /// </summary>
        public static void Dispose()
        {
            NotifyToastMessage.Dispose();
            NotifyTaskBar.Dispose();
        }
    }
}
