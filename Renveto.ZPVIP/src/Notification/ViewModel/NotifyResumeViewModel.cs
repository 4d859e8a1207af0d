using System;
using ToastNotifications.Core;
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.ViewModel
{
    /// <summary>
    /// 简历通知，与聊天通知共用 NotifyMessageView
    /// </summary>
    public class NotifyResumeViewModel : NotifyMessageViewModel
    {
        public NotifyResumeViewModel(NotifyResumeModel info, Action<NotifyMessageViewModel> closeAction, Action<NotifyMessageViewModel> clickAction, MessageOptions messageOptions)
            : base(info, closeAction, clickAction, messageOptions)
        {
        }
    }
}
