/*
 * Wraps a fixed string as an IMessage that always reports XLOG_AND_CONSOLE, so ZLog also queues a
 * copy on the default worker.
 */
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.DataServices.Core.Entity
{
    public class StringMessage : IMessage
    {
        private readonly string msg;

        public StringMessage(string msg)
        {
            this.msg = msg;
        }

        public OutType LogOutType() => OutType.XLOG_AND_CONSOLE;

        public string ToStringMsg() => msg;
    }
}
