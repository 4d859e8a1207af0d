// Stand-in for ToastNotifications.Lifetime: closes a notification when its lifetime has passed (a hovered one is frozen
// if its options say so) or when more than the maximum count are shown (the oldest goes first).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ToastNotifications.Core;
using ToastNotifications.Lifetime.Clear;

namespace ToastNotifications.Lifetime
{
    public class TimeAndCountBasedLifetimeSupervisor : IDisposable
    {
        private readonly TimeSpan _notificationLifetime;
        private readonly int _maximumNotificationCount;
        private readonly NotificationsList _notifications = new NotificationsList();
        private readonly DispatcherTimer _timer =
            new DispatcherTimer(DispatcherPriority.Background, Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher) { Interval = TimeSpan.FromSeconds(1) };

        public event EventHandler<CloseNotificationEventArgs> CloseNotificationRequested;

        public TimeAndCountBasedLifetimeSupervisor(TimeSpan notificationLifetime, MaximumNotificationCount maximumNotificationCount)
        {
            _notificationLifetime = notificationLifetime;
            _maximumNotificationCount = maximumNotificationCount.Count;
            _timer.Tick += (s, e) =>
            {
                foreach (var notification in _notifications.Where(n => DateTime.Now - n.ShownAt >= _notificationLifetime).ToList())
                    CloseNotification(notification);
            };
        }

        internal void PushNotification(NotificationBase notification)
        {
            notification.ShownAt = DateTime.Now;
            var part = notification.DisplayPart;
            part.MouseEnter += (s, e) => { if (notification.Options?.FreezeOnMouseEnter == true) notification.ShownAt = DateTime.MaxValue; };
            part.MouseLeave += (s, e) => { if (notification.Options?.UnfreezeOnMouseLeave == true) notification.ShownAt = DateTime.Now; };
            _notifications.Add(notification);
            while (_notifications.Count > _maximumNotificationCount)
                CloseNotification(_notifications[0]);
            _timer.Start();
        }

        internal void CloseNotification(NotificationBase notification)
        {
            if (!_notifications.Remove(notification)) return;
            if (_notifications.Count == 0)
                _timer.Stop();
            CloseNotificationRequested?.Invoke(this, new CloseNotificationEventArgs(notification));
        }

        internal void ClearMessages(ClearAll clearStrategy)
        {
            foreach (var notification in clearStrategy.GetNotificationsToRemove(_notifications).ToList())
                CloseNotification(notification);
        }

        public void Dispose()
        {
            _timer.Stop();
            _notifications.Clear();
        }
    }

    public class MaximumNotificationCount
    {
        internal int Count;

        public static MaximumNotificationCount FromCount(int count)
        {
            return new MaximumNotificationCount { Count = count };
        }
    }
}
