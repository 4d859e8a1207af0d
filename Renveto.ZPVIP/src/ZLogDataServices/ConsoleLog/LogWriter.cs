/*
 * Formats log messages into single bracketed lines, can AES-encrypt each line, and appends it to a
 * text file for each day and uid. The first write of a day for a uid builds the file name from the
 * MD5 of the uid plus the yyMMdd date and records it in the log table; later writes take the name
 * from that row. LockingTarget is the lock that LogWorker and LogUploadResult also take, so
 * appends never overlap with zipping or deleting the same files.
 */
using System.IO;
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;
using Renveto.DataServices.Core.Workers;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Commons.ZLog;

namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog
{
    public class LogWriter : ZLogBaseWriter
    {
        /// <summary>
        /// Static, so every writer instance and the upload classes share one lock object.
        /// </summary>
        public static object LockingTarget = new object();

        protected override string FormatMsg(ZLogMessage message)
        {
            // Fields in order: priority name, time, process id, thread id, tag, class, method,
            // line number, level code and message text; a null Message leaves the last brackets
            // empty.
            string msg = string.Format("[{0}][{1}][p{2},t{3}][{4}][{5}, {6}, {7}][{8}][{9}]",
                    ZLogPriorityHelper.Name(message.Priority),
                    message.FormatCurTime,
                    message.PId,
                    message.FormatCurTid,
                    message.Tag,
                    message.ClassName,
                    message.MethodName,
                    message.LineNum,
                    ZLogLevelHelper.Code(message.Level),
                    message.Message?.ToStringMsg()
                    );

            // The whole formatted line is encrypted, so each appended line is its own ciphertext,
            // followed by the newline added below.
            if (ZLogConfig.EncryptionEnable)
            {
                // 需要加密时，将日志内容加密 
                msg = Encryption.AesEncrypt(msg, ZLogGlobal.LogAesKey);
            }

            // 换行 
            msg += "\n";
            return msg;
        }

        protected override void WriteLogStr(string log)
        {
            string date = System.DateTime.Now.ToString("yyMMdd");
            string uid = ZLogUtils.GetUIDOrLastUID();
            LogDBProxy<LogDBModel> logProxy = new LogDBProxy<LogDBModel>();
            // Looks up today's row for this uid; only the first match is used.
            var filelist = logProxy.GetDateFiles(date, uid);
            string fileName = "";
            if (filelist.Count > 0)
            {
                fileName = filelist[0].fileName;
            }
            else
            {
                fileName = MD5Utils.GetMD5(uid) + date + ".txt";
                LogDBModel model = new LogDBModel();
                model.uid = uid;
                model.fileName = fileName;
                model.date = date;
                model.state = FileStateEnum.EFileUnUploading;
                logProxy.InsertItem(model);
            }

            // Appends go into the shared log directory that LogWorker scans and zips.
            string filePath = Path.Combine(ZLogUtils.LogFileDirectoryPath(), fileName);
            lock (LockingTarget)
            {
                File.AppendAllText(filePath, log);
            }
        }
    }
}
