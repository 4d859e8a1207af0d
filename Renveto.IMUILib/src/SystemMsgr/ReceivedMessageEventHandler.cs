/*
 * Event-handler signature that pairs a sender object with ReceivedMessageEventArgs.
 */
using Renveto.IMUILib.SystemMsg.Events;

namespace Renveto.IMUILib.SystemMsgr
{
    public delegate void ReceivedMessageEventHandler(object sender, ReceivedMessageEventArgs e);
}
