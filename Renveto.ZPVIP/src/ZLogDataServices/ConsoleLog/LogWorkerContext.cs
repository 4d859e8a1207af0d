/*
 * Bundles a console-log uploader, writer and config into the shared base worker context, adding no
 * behavior of its own.
 */
namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog
{
    /// <summary>
    /// 上下文
    /// </summary>
    public class LogWorkerContext : Renveto.DataServices.Core.Workers.ZLogBaseWorkerContext
    {
        /// <summary>
        /// All three arguments go unchanged and in the same order to the base constructor; the body
        /// does nothing more.
        /// </summary>
        public LogWorkerContext(LogUploader uploader, LogWriter writer, LogWorkerConfig config)
            :base(uploader,writer,config)
        {

        }
    }
}
