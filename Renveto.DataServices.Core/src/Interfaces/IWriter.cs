/*
 * Sink that the worker thread writes each queued message to; the thread takes messages only while
 * IsLogReadyWrite returns true.
 */
using Renveto.DataServices.Core.Entity;

namespace Renveto.DataServices.Core.Interfaces
{
    public interface IWriter
    {
        void WriteLog(ZLogMessage message);

        bool IsLogReadyWrite();
    }
}
