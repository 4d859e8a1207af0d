/*
 * Base worker that maps upload requests onto DoUpload or DoExport and flushes a flushable writer
 * on demand. Subclasses must supply DoUpload, while DoExport does nothing unless overridden.
 */
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.DataServices.Core.Workers
{
    public abstract class ZLogBaseWorker : ZLogWorkerRunner
    {
        public ZLogBaseWorker(ZLogBaseWorkerContext context) : base(context)
        {
        }

        public override void FlushLogBuffer()
        {
            // A writer that is not an IFlushWriter has nothing to flush; flush errors are reported
            // as warnings and not rethrown.
            if (Writer is IFlushWriter)
            {
                try
                {
                    ((IFlushWriter)Writer).FlushBuffer(false);
                }
                catch (System.Exception e)
                {
                    Debuger.OnWarn(TAG, e.ToString());
                }
            }
        }

        public override void Upload(ZLogUploadType type)
        {
            // Each _ALL type passes true, so UPLOAD_ALL becomes DoUpload(true); an unknown value
            // only produces a warning.
            switch (type)
            {
                case ZLogUploadType.UPLOAD:
                    DoUpload(false);
                    break;
                case ZLogUploadType.UPLOAD_ALL:
                    DoUpload(true);
                    break;
                case ZLogUploadType.EXPORT:
                    DoExport(false);
                    break;
                case ZLogUploadType.EXPORT_ALL:
                    DoExport(true);
                    break;
                default:
                    Debuger.OnWarn(TAG, "unknown type->" + type.ToString());
                    break;
            }
        }

        protected abstract void DoUpload(bool isUploadAll);


        protected virtual void DoExport(bool isExportAll)
        {
        }
    }
}
