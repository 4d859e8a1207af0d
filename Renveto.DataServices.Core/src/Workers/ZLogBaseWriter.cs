/*
 * Base writer that formats each message, writes the resulting string, and then recycles the
 * message whether or not the write succeeded. IsLogReadyWrite always returns true, and the flush
 * does nothing unless overridden.
 */
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.DataServices.Core.Workers
{
    public abstract class ZLogBaseWriter : IFlushWriter
    {
        public virtual void FlushBuffer(bool isSync)
        {
            
        }

        public bool IsLogReadyWrite()
        {
            return true;
        }

        public void WriteLog(ZLogMessage message)
        {
            try
            {
                WriteLogStr(FormatMsg(message));
            }
            finally
            {
                // recycle message
                message.Recycle();
            }
            
        }

        protected abstract string FormatMsg(ZLogMessage message);

        protected abstract void WriteLogStr(string log);
    }
}
