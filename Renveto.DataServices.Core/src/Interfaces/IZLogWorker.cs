/*
 * Describes a log worker's operations: initialization, a check, buffer flushing, queuing messages,
 * exposing its context, and uploading or exporting by ZLogUploadType.
 */
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Workers;

namespace Renveto.DataServices.Core.Interfaces
{
    public interface IZLogWorker
    {
        void Init();

        void Check();

        void FlushLogBuffer();

        ZLogBaseWorkerContext GetContext();

        bool AddMessage(ZLogMessage message);

        void Upload(ZLogUploadType type);
    }
}
