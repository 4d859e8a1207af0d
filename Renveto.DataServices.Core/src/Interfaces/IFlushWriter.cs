/*
 * Adds a buffer flush to IWriter; ZLogBaseWorker.FlushLogBuffer calls it with isSync set to false.
 */
namespace Renveto.DataServices.Core.Interfaces
{
    public interface IFlushWriter : IWriter
    {
        void FlushBuffer(bool isSync);
    }
}
