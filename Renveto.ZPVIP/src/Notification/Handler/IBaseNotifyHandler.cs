/*
 * Non-generic handler contract whose only member retrieves the last NotifyMessageBase.
 */
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.Handler
{
    public interface IBaseNotifyHandler
    {
        NotifyMessageBase GetLastMessage();
    }
}
