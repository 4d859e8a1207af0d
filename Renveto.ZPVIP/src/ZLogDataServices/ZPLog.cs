/*
 * Static logging facade used across the app. Each call prefixes the tag with ZPLog and an
 * underscore and replaces a null or empty message with a placeholder. The line then goes to ZLog,
 * or for the N variants only to the console printer. upload asks ZLog to upload the log worker's
 * files.
 */
using Renveto.DataServices.Core;
using Renveto.DataServices.Core.Interfaces;
using Renveto.DataServices.Core.Utils;
using Renveto.ZPVIP.ZLogDataServices.ConsoleLog;

namespace Renveto.ZPVIP.ZLogDataServices
{
    public static class ZPLog
    {
        private const string Tag = "ZPLog";

        public static void D(string msg, string tag = null)
        {
            PrintLog(ZLogPriority.DEBUG, tag, msg);
        }

        public static void DN(string msg, string tag = null)
        {
            PrintLog(ZLogPriority.DEBUG, tag, msg, true);
        }

        public static void E(string msg, string tag = null)
        {
            PrintLog(ZLogPriority.ERROR, tag, msg);
        }

        public static void EN(string msg, string tag = null)
        {
            PrintLog(ZLogPriority.ERROR, tag, msg, true);
        }

        public static void upload(bool isUploadAll)
        {
            // The worker is chosen by LogWorker's full type name, the same type ZLogInitialiser
            // registers as the log worker.
            ZLog.upload(typeof(LogWorker).FullName, isUploadAll ? ZLogUploadType.UPLOAD_ALL : ZLogUploadType.UPLOAD);
        }

        private static void PrintLog(ZLogPriority priority, string tag, string msg, bool onlyConsole = false)
        {
            // Example: D("x", "Net") logs with tag "ZPLog_Net"; a null or empty tag leaves just
            // "ZPLog".
            var newTag = Tag;
            if (!string.IsNullOrEmpty(tag))
            {
                newTag = Tag + "_" + tag;
            }
            var newMsg = string.IsNullOrEmpty(msg) ? "empty msg!!!" : msg;
            if (onlyConsole)
            {
                DefConsolePrinter.Def.OnPrint(priority, newTag, newMsg);
            }
            else
            {
                ZLog.Log(priority, newTag, newMsg);
            }
        }
    }
}
