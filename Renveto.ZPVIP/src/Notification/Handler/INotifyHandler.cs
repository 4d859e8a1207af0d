/*
 * Sends a T message; withToast defaults to false when callers omit it.
 */
using Renveto.ZPVIP.Notification.Convertor;
using System;

namespace Renveto.ZPVIP.Notification.Handler
{
    public interface INotifyHandler<T>
    {
        void SendMessage(T message, Boolean withToast = false);
    }
}
