/*
 * Turns a value of type T into a NotifyMessageBase notification message.
 */
using Renveto.ZPVIP.Notification.Models;
using System;


namespace Renveto.ZPVIP.Notification.Convertor
{
    public interface INotifyConvertor<T>
    {
        NotifyMessageBase Convert(T obj);
    }
}
