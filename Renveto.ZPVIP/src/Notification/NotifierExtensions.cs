using System;
using Renveto.ZPVIP.Notification.Handler;
using Renveto.ZPVIP.Notification.Models;
using Renveto.ZPVIP.Notification.ViewModel;
using Renveto.ZPVIP.ZLogDataServices;
using ToastNotifications.Messages;
using Renveto.ZPVIP.Protocol.ZLog;
using message = Renveto.ZPVIP.Notification.Message;
using ToastNotifications;
using ToastNotifications.Core;

namespace Renveto.ZPVIP.Notification
{
    public static class NotifierExtensions
    {
        public static NotifyBaseViewModel ShowMessage(this ToastNotifications.Notifier notifier, NotifyMessageBase info, Action<NotifyBaseViewModel> closeAction, Action<NotifyBaseViewModel> clickAction, MessageOptions messageOptions = null)
        {
            // Each branch needs both the matching type and the matching model class; a mismatch
            // falls through and returns null, showing nothing.
            if (info.Type == message.NotifyType.IM)
            { //普通聊天消息
                if (info is NotifyMessageModel nm)
                {
                    NotifyMessageViewModel vm = new NotifyMessageViewModel(nm, closeAction, clickAction, messageOptions);
                    // The factory returns the prebuilt view model so the caller receives the same
                    // instance that is displayed.
                    notifier.Notify<NotifyMessageViewModel>(() => vm);
                    return vm;
                }
            }

            if (info.Type == message.NotifyType.SYSTEM_MSG)
            {  //系统消息
                if (info is NotifySystemModel sm)
                {
                    var vm = new NotifySystemMessageViewModel(sm, closeAction, clickAction, messageOptions);
                    notifier.Notify<NotifySystemMessageViewModel>(() => vm);
                    return vm;
                }
            }

            if (info.Type == message.NotifyType.VISITORS)
            {  //访客
                if (info is NotifyVisitorsModel sm)
                {
                    var vm = new NotifyVisitorsViewModel(sm, closeAction, clickAction, messageOptions);
                    notifier.Notify<NotifyVisitorsViewModel>(() => vm);
                    return vm;
                }
            }

            // Received and recommended résumés share one view model type.
            if (info.Type == message.NotifyType.RESUME_RECEIVE || info.Type == message.NotifyType.RESUME_RECOMMEND)
            {  //简历
                if (info is NotifyResumeModel sm)
                {
                    var vm = new NotifyResumeViewModel(sm, closeAction, clickAction, messageOptions);
                    notifier.Notify<NotifyResumeViewModel>(() => vm);
                    return vm;
                }
            }
            // Callers get null for unsupported types; NotifyToastMessage stores that null, which
            // leaves its slot free.
            return null;
        }
    }
}
