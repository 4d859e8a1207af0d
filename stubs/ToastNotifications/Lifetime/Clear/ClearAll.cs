// Stand-in for ToastNotifications.Lifetime.Clear.ClearAll: the clear strategy that removes every shown notification.
using System.Collections.Generic;
using ToastNotifications.Core;

namespace ToastNotifications.Lifetime.Clear
{
    public class ClearAll
    {
        internal IEnumerable<NotificationBase> GetNotificationsToRemove(NotificationsList notifications)
        {
            return notifications;
        }
    }
}
