using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using ToastNotifications;
using System.Windows.Input;
using Renveto.ZPVIP.Router;
using ToastNotifications.Messages;
using System.IO;
using System.Media;
using globle = Renveto.ZPVIP.Properties;
using Renveto.ZPVIP.ZLogDataServices;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Notification.Handler;
using Renveto.ZPVIP.Notification.Models;
using Renveto.ZPVIP.Notification.Message;
using Renveto.ZPVIP.Notification.ViewModel;
using Renveto.ZPVIP.Main;
using ToastNotifications.Position;
using ToastNotifications.Lifetime;
using ToastNotifications.Lifetime.Clear;
using ToastNotifications.Core;
using System.Reflection;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.DB;
using ZLog = Renveto.ZPVIP.Protocol.ZLog.Log;

namespace Renveto.ZPVIP.Notification
{
    /// <summary>
    /// 消息通知
    /// </summary>
    public static class NotifyToastMessage
    {
        /// <summary>
        /// Shared toast notifier; null until Initialized runs and again after Dispose, and every
        /// show path returns early while it is null.
        /// </summary>
        private static ToastNotifications.Notifier _notifier;
        private static MessageOptions _MessageOptions;

        private static TimeAndCountBasedLifetimeSupervisor timeAndCountBasedLifetimeSupervisor;

        /// <summary>
        /// Created in Initialized; nothing in this class reads it afterwards.
        /// </summary>
        private static List<NotifyMessageBase> _WaitNotifyList { get; set; }
        /// <summary>
        /// The single non-chat toast on screen; while it is set, further non-chat notifications are
        /// not shown. CloseNotificationRequested resets it.
        /// </summary>
        private static NotifyBaseViewModel _NotificationMessage;
        /// <summary>
        /// The current chat toast; a new chat message replaces it rather than queueing behind it.
        /// </summary>
        private static NotifyBaseViewModel _NotificationMessageIM;

        public static void Initialized()
        {
            // Repeated calls are no-ops, so the handler registration below happens once per
            // notifier.
            if (_notifier != null) return;

            // Int32.MaxValue seconds means toasts effectively never expire by time; they leave
            // only when closed or pushed out by the two-toast cap.
            timeAndCountBasedLifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(TimeSpan.FromSeconds(Int32.MaxValue),
                    MaximumNotificationCount.FromCount(2) // means two at max
                );
            // This hook is what clears the cached chat and non-chat view models; without it those
            // fields would keep pointing at closed toasts and block new ones.
            timeAndCountBasedLifetimeSupervisor.CloseNotificationRequested += CloseNotificationRequested;

            _notifier = new Notifier(cfg =>
            {
                cfg.LifetimeSupervisor = timeAndCountBasedLifetimeSupervisor;

                cfg.PositionProvider = new PrimaryScreenPositionProvider(
                    corner: Corner.BottomRight,
                    offsetX: 20,
                    offsetY: 10);

                // Only NotifyMessageView may take keyboard input from inside a toast.
                cfg.KeyboardEventHandler =
                    new ToastNotifications.Events.AllowedSourcesInputEventHandler(new[]
                    {
                        typeof(NotifyMessageView),
                    });

               cfg.DisplayOptions.Width = 330;
            });

            // Removes anything already on screen before the wait list and merge handler are set
            // up.
            _notifier.ClearMessages(new ClearAll());

            _WaitNotifyList = new List<NotifyMessageBase>();
            // Toasts are not shown directly: ShowMessage queues into NotifyWaitHandler, and it
            // calls notifyMergeComplete once merging is done.
            NotifyWaitHandler.Get().registerHandle(notifyMergeComplete);
        }


        /// <summary>
        /// 收到消息提醒
        /// </summary>
        /// <param name="info"></param>
        public static void ShowMessage(NotifyMessageBase info)
        {
            // Runs on the UI thread because it reads MainWindow.IsActive and the toast windows are
            // WPF.
            Utils.Utils.InvokeOnUIThread(() =>
            {
                if (info == null) return;

                //未开启提醒配置
                if (info.Type == NotifyType.IM
                    && !DBPublicModelManager.GetInstance().BoolValueForKey("is_chat_tip"))
                    return;

                //微聊
                if (info.Type == NotifyType.IM
                    && IsMainWindowActive())
                    return;

                //系统消息
                if (info.Type == NotifyType.SYSTEM_MSG
                    && !DBPublicModelManager.GetInstance().BoolValueForKey("is_push_tip"))
                    return;

                //访客
                if (info.Type == NotifyType.VISITORS 
                    && !DBPublicModelManager.GetInstance().BoolValueForKey("is_visitor_tip"))
                    return;

                //简历动态
                if (info.Type == NotifyType.RESUME_RECEIVE
                    && !DBPublicModelManager.GetInstance().BoolValueForKey("is_resume_tip"))
                    return;

                // Only notifications that pass the per-type settings checks reach the merge queue;
                // types without a check above always pass.
                NotifyWaitHandler.Get().addMergeNotify(info);
            });
        }

        private static bool IsMainWindowActive()
        {
            return AppInfo.MainWindow.IsActive;
        }

        //所有合并处理完毕弹框回调
        private static void notifyMergeComplete(NotifyMessageBase info)
        {
            ZLog.Debug($"通知ShowMessage   {JsonUtils.ToJson(info)}", "notify");
            if (_notifier == null) return;

            try
            {
                //微聊 直接弹出
                if (info.Type == NotifyType.IM)
                {
                    // The same message id as the chat toast on screen is ignored, so a repeated
                    // merge callback does not flash or beep twice.
                    if (_NotificationMessageIM?.NotifyInfo?.Id == info?.Id)
                        return;

                    // The old chat toast is closed before the new one is shown, keeping at most
                    // one chat toast.
                    _NotificationMessageIM?.Close();
                    _NotificationMessageIM = null;

                    _NotificationMessageIM = _notifier.ShowMessage(info,
                            n => { CloseMessage(n); },
                            n => { ClickMessage(n); }, getMessageOptions());

                    PlayNotice(info);
                }
                else
                {
                    // Non-chat notifications that arrive while one is already shown are dropped
                    // here, not deferred.
                    if (_NotificationMessage == null)
                    {
                        _NotificationMessage = _notifier.ShowMessage(info,
                            n => { CloseMessage(n); },
                            n => { ClickMessage(n); }, getMessageOptions());

                        PlayNotice(info);
                    }
                }
                ZLog.Trace("notify_toast_show", info.Biz ?? info.Type.ToString());
            }
            catch (Exception e)
            {

                // Show failures are swallowed so a bad notification cannot break the merge
                // callback chain.
                System.Console.WriteLine(e.Message);
            }
        }

        private static void PlayNotice(NotifyMessageBase info)
        {
            //提醒设置 获取开关
            bool msgSound = DBPublicModelManager.GetInstance().BoolValueForKey("is_sound_tip");
            bool visitorSound = DBPublicModelManager.GetInstance().BoolValueForKey("is_sound_visitor");

            //访客数
            if (info?.Type == NotifyType.VISITORS && info is NotifyVisitorsModel model)
            {
                // Visitor sound uses its own switch and picks the multi-visitor clip when
                // NotifyNum is above 1, e.g. 3 visitors gives the multi clip.
                if (visitorSound)
                    new SoundPlayer { Stream = model.NotifyNum > 1 ? globle.Resources.NotifyMuitNewVisior : globle.Resources.NotifyNewVisior }.Play();
            }
            else
            {
                if (!msgSound || info == null) return;

                // Checked again because the window may have gained focus between queueing and
                // showing.
                if (info.Type == NotifyType.IM && AppInfo.MainWindow.IsActive)
                    return;

                new SoundPlayer {Stream = globle.Resources.NotifySound}.Play();
            }
        }

        private static MessageOptions getMessageOptions()
        {
            // One MessageOptions instance is created lazily and shared by every toast; hovering
            // freezes a toast and leaving unfreezes it.
            if (_MessageOptions == null)
            {
                _MessageOptions = new MessageOptions();
                _MessageOptions.FreezeOnMouseEnter = true;
                _MessageOptions.UnfreezeOnMouseLeave = true;
            }

            return _MessageOptions;
        }

        public static void CloseMessage(NotifyBaseViewModel n)
        {
            ZLog.Debug($"通知CloseMessage", "notify");

            Utils.Utils.InvokeOnUIThread(() =>
            {
                // The close trace below still runs for null or non-message view models; its
                // failure is only logged.
                if (n != null)
                    n.Close();

                try
                {
                    var notifyinfo = n as NotifyMessageViewModel;
                    ZLog.Trace("notify_toast_close_click", notifyinfo.NotifyInfo.Biz ?? notifyinfo.NotifyInfo.Type.ToString());
                }
                catch (Exception ex)
                {
                    ZPLog.D(ex.ToString());
                }
            });
        }

        /// <summary>
        /// 点击消息
        /// </summary>
        /// <param name="n"></param>
        public static void ClickMessage(NotifyBaseViewModel n)
        {
            Utils.Utils.InvokeOnUIThread(() =>
            {
                try
                {
                    RouterManager.GetInstance().RouterHandler(n.NotifyInfo.RouterURI);
                    ZPNoticationManager.NotifyChanged(null, null);
                    n.Close();
                    ZLog.Trace("notify_toast_click", n.NotifyInfo.Biz ?? n.NotifyInfo.Type.ToString());
                }
                catch (Exception e)
                {
                    ZPLog.D(e.ToString());
                }
                // Closes again outside the try so the toast is dismissed even when routing threw.
                n.Close();
            });
        }

        /// <summary>
        /// 清理消息
        /// </summary>
        public static void ClearAllMessage()
        {
            Utils.Utils.InvokeOnUIThread(() =>
            {
                try
                {
                    if (_notifier != null)
                        _notifier.ClearMessages(new ClearAll());
                }
                catch (Exception)
                {

                }
            });

        }

        /// <summary>
        /// Reads the supervisor's private field by reflection; gives null if the supervisor is
        /// missing or the field lookup fails.
        /// </summary>
        static NotificationsList GetNotificationsList()
        {
            NotificationsList _notifications;
            if (timeAndCountBasedLifetimeSupervisor != null)
            {
                try
                {
                    _notifications = (NotificationsList)timeAndCountBasedLifetimeSupervisor.GetType()
                    .GetField("_notifications", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField | BindingFlags.ExactBinding)
                    .GetValue(timeAndCountBasedLifetimeSupervisor);

                }
                catch (Exception)
                {
                    _notifications = null;
                }
            }
            else
            {
                return null;
            }
            return _notifications;
        }
        private static void CloseNotificationRequested(object sender, CloseNotificationEventArgs e)
        {
            // Every close path goes through here, so the matching cached slot is always freed and
            // the wait handler is told, letting queued items proceed.
            if (e.Notification is NotifyBaseViewModel item)
            {
                if (item.NotifyInfo is NotifyMessageBase info)
                {
                    if (info.Type == NotifyType.IM)
                        _NotificationMessageIM = null;
                    else
                        _NotificationMessage = null;

                    NotifyWaitHandler.Get().closedNotify(info);
                }
            }
            else
            {
                // An unknown toast type resets both slots, so neither is left stuck as occupied.
                _NotificationMessageIM = null;
                _NotificationMessage = null;
            }
        }

        /// <summary>
        /// 关闭通知中心
        /// </summary>
        public static void Dispose()
        {
            ZLog.Debug($"通知释放", "notify");

            if (_notifier != null)
            {
                _notifier.Dispose();
                _notifier = null;
            }
        }
    }
}
