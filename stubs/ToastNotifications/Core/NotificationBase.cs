// Stand-in for ToastNotifications.Core: the notification base, its display part, message options, the configuration
// the Notifier takes, and the close-request arguments.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ToastNotifications.Events;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;

namespace ToastNotifications.Core
{
    public abstract class NotificationBase
    {
        internal Action<NotificationBase> CloseAction;
        internal DateTime ShownAt;

        protected NotificationBase(string message, MessageOptions options)
        {
            Options = options;
        }

        public MessageOptions Options { get; }

        public abstract NotificationDisplayPart DisplayPart { get; }

        public void Close()
        {
            CloseAction?.Invoke(this);
        }
    }

    public abstract class NotificationDisplayPart : UserControl
    {
    }

    public class MessageOptions
    {
        public bool FreezeOnMouseEnter { get; set; }

        public bool UnfreezeOnMouseLeave { get; set; }
    }

    public class NotificationsList : List<NotificationBase>
    {
    }

    public class CloseNotificationEventArgs : EventArgs
    {
        public CloseNotificationEventArgs(NotificationBase notification)
        {
            Notification = notification;
        }

        public NotificationBase Notification { get; }
    }

    public class DisplayOptions
    {
        public double Width { get; set; }
    }

    public class NotifierConfiguration
    {
        public TimeAndCountBasedLifetimeSupervisor LifetimeSupervisor { get; set; }

        public PrimaryScreenPositionProvider PositionProvider { get; set; }

        public AllowedSourcesInputEventHandler KeyboardEventHandler { get; set; }

        public DisplayOptions DisplayOptions { get; } = new DisplayOptions();
    }
}
