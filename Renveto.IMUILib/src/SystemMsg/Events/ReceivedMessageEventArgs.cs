/*
 * Carries one received SystemMessage to event handlers. The message is set in the constructor and
 * cannot be changed afterwards.
 */
using System;
using Renveto.IMUILib.SystemMsg.Models;

namespace Renveto.IMUILib.SystemMsg.Events
{
    public class ReceivedMessageEventArgs : EventArgs
    {
        public ReceivedMessageEventArgs(SystemMessage message)
        {
            this.Message = message;
        }

        public SystemMessage Message { get; }
    }
}
