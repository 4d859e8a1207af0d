/*
 * Event delegate signature taking a sender object and a NotifyChangedEventArgs.
 */
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.Handler
{
    public delegate void NotifyChangedEventHandler(
            object sender, NotifyChangedEventArgs e);
}
