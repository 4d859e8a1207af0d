/*
 * Receives the result of uploading a zipped bundle of log files and brings the disk and the log
 * file table back into line. On success, each source log file is deleted under LogWriter's lock,
 * so no append runs during the deletion, and its row is removed. On failure the files stay and
 * their rows are set to state 2. In both cases the zip itself is deleted.
 */
using System.IO;
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog
{
    public class LogUploadResult : IUploadResult
    {
        private LogWriter logWriter;
        public LogUploadResult(LogWriter writer)
        {
            logWriter = writer;
        }
        public void OnFailure(LogFileDesc desc, string errMsg)
        {
            ZLogDebuger.WriteLine("LogWorker", "Log upload failed!!!"+errMsg);
            foreach (string path in desc.FilePathList)
            {
                string fileName = Path.GetFileName(path);
                LogDBProxy<LogDBModel> proxy = new LogDBProxy<LogDBModel>();
                proxy.UpdateDateFilesState(fileName, 2);
            }
            File.Delete(desc.FilePath);
        }

        public void OnSucceed(LogFileDesc desc)
        {
            ZLogDebuger.WriteLine("LogWorker", "Log upload success!!!");
            foreach (string path in desc.FilePathList)
            {
                lock (LogWriter.LockingTarget)
                {
                    File.Delete(path);
                }
                string fileName = Path.GetFileName(path);
                LogDBProxy<LogDBModel> proxy = new LogDBProxy<LogDBModel>();
                proxy.DeleteDateFile(fileName);
            }
            File.Delete(desc.FilePath);
        }
    }
}
