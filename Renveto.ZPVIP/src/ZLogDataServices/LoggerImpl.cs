/*
 * Adapts the ILogger service, registered in ServiceProviderIndexer, onto this app's logging. Trace
 * calls go to ZPTrace with all extra fields passed through, log calls go to ZPLog, and uploads go
 * to ZPLog.upload.
 */
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.ZLogDataServices.Trace;

namespace Renveto.ZPVIP.ZLogDataServices
{
    class LoggerImpl : ILogger
    {
        public void Trace(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null,
            string content = null)
        {
            ZPTrace.Trace(key, ex1, ex2, ex3, ex4, ex5, content);
        }

        public void TraceImmediately(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null,
            string content = null)
        {
            ZPTrace.TraceImmediately(key, ex1, ex2, ex3, ex4, ex5, content);
        }

        public void Debug(string msg, string tag = null)
        {
            ZPLog.D(msg, tag);
        }

        /// <summary>
        /// The N variants use ZPLog's console-only path, so the message is printed by the console
        /// printer and not handed to ZLog.
        /// </summary>
        public void DebugN(string msg, string tag = null)
        {
            ZPLog.DN(msg, tag);
        }

        public void Error(string msg, string tag = null)
        {
            ZPLog.E(msg, tag);
        }

        public void ErrorN(string msg, string tag = null)
        {
            ZPLog.EN(msg, tag);
        }

        /// <summary>
        /// true selects ZLogUploadType.UPLOAD_ALL, false selects UPLOAD.
        /// </summary>
        public void uploadLogFile(bool isUploadAll)
        {
            ZPLog.upload(isUploadAll);
        }

    }
}
