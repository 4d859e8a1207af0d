using System;
using ToastNotifications.Core;
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.ViewModel
{
    /// <summary>
    /// 系统消息通知，与聊天通知共用 NotifyMessageView
    /// </summary>
    public class NotifySystemMessageViewModel : NotifyMessageViewModel
    {
        public NotifySystemMessageViewModel(NotifySystemModel info, Action<NotifyMessageViewModel> closeAction, Action<NotifyMessageViewModel> clickAction, MessageOptions messageOptions)
            : base(info, closeAction, clickAction, messageOptions)
        {
        }
    }
}
