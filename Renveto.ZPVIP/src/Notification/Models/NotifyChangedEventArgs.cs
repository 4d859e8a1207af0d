using System;

namespace Renveto.ZPVIP.Notification.Models
{
    /// <summary>
    /// NotifyInfo is null when nothing is left to notify.
    /// </summary>
    public class NotifyChangedEventArgs : EventArgs
    {
        public NotifyChangedEventArgs(NotifyMessageBase notifyInfo)
        {
            NotifyInfo = notifyInfo;
        }

        public NotifyMessageBase NotifyInfo { get; }
    }
}
