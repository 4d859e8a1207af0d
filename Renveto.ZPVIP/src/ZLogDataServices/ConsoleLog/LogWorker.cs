/*
 * Gathers daily log files recorded in the log table, zips them into one bundle and hands it to
 * Context.Uploader. Init creates the log directory and table, deletes files last written more than
 * seven days ago unless a row for them has state 1, and then uploads every file
 * GetUnUploadDateFiles lists. DoUpload collects the rows GetUnUploadingDateFiles returns for
 * today, or for the last seven days when isUploadAll is set. upload keeps only the files that
 * exist, zips them under LogWriter's lock, and passes the zip on with a LogUploadResult that
 * finishes the cleanup.
 */
using System;
using System.Collections.Generic;
using Renveto.DataServices;
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;
using Renveto.DataServices.Core.Workers;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.ServerApi;
using System.IO;
using ZENLELIA.Windows.ServerApi;
using System.IO.Compression;
using Renveto.ZPVIP.Commons.ZLog;
using Renveto.DataServices.Core;

namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog
{
    public class LogWorker : ZLogBaseWorker
    {
        public LogWorker(LogWorkerContext context) : base(context)
        {
        }

        public override void Check() { }

        protected override void DoUpload(bool isUploadAll)
        {
            // The scan covers 7 days for a full upload and only today otherwise; day i is
            // formatted yyMMdd, the same date key LogWriter uses when it creates rows.
            int dataFileScanDays = isUploadAll ? 7 : 1;
            string logDirPath = ZLogUtils.LogFileDirectoryPath();

            LogDBProxy<LogDBModel> logProxy = new LogDBProxy<LogDBModel>();
            List<string> filePathList = new List<string>();
            List<LogDBModel> modelList = new List<LogDBModel>();
            for (var i = 0; i < dataFileScanDays; i++)
            {
                var list = logProxy.GetUnUploadingDateFiles(DateTime.Now.AddDays(-i).ToString("yyMMdd"));
                if (list.Count == 0)
                {
                    continue;
                }
                modelList.AddRange(list);
                foreach (LogDBModel model in(list))
                {
                    // Table rows hold bare file names; the full path is rebuilt from the log
                    // directory.
                    var filePath = Path.Combine(logDirPath, model.fileName);
                    filePathList.Add(filePath);
                }
            }
            upload(filePathList, modelList);
        }

        protected override void Init()
        {
            string logDirPath = ZLogUtils.LogFileDirectoryPath();
            if (!Directory.Exists(logDirPath))
            {
                Directory.CreateDirectory(logDirPath);
            }

            LogDBProxy<LogDBModel> logProxy = new LogDBProxy<LogDBModel>();
            logProxy.CreateTable(typeof(LogDBModel));
            DirectoryInfo logDir = new DirectoryInfo(logDirPath);
            if (logDir.Exists)
            {
                foreach (FileInfo file in logDir.GetFiles())
                {
                    // A row in state 1 for this file name protects the file from deletion by age.
                    var list = logProxy.GetDateFiles(file.Name);
                    var isUploadingFile = false;
                    foreach (LogDBModel model in list)
                    {
                        if (model.state == 1)
                        {
                            isUploadingFile = true;
                        }
                    }
                    // The age check uses the last write time; for example, a file last written
                    // eight days ago is deleted together with its row.
                    if (DateTime.Compare(file.LastWriteTime, DateTime.Now.AddDays(-7)) < 0 && !isUploadingFile)
                    {
                        File.Delete(file.FullName);
                        logProxy.DeleteDateFile(file.Name);
                    }
                }
            }
            List<LogDBModel> models = logProxy.GetUnUploadDateFiles();
            var filePathList = new List<string>();
            foreach (LogDBModel model in models)
            {
                var filePath = Path.Combine(logDirPath, model.fileName);
                filePathList.Add(filePath);
            }
            upload(filePathList, models);
        }

        private void upload(List<string> filePathList, List<LogDBModel> modelList)

        {
            // Nothing is zipped when no path is listed or none of the listed files is on disk.
            if (filePathList.Count == 0)
            {
                return;
            }
            var existFilePathList = new List<string>();
            foreach (var path in filePathList)
            {
                if (File.Exists(path))
                {
                    existFilePathList.Add(path);
                }
            }
            if (existFilePathList.Count == 0)
            {
                return;
            }

            LogDBProxy<LogDBModel> logProxy = new LogDBProxy<LogDBModel>();

            string guid = Guid.NewGuid().ToString("N");

            
            string uid = ZLogUtils.GetUIDOrLastUID();
            // The zip name is the MD5 of the uid followed by the first five hex characters of a
            // new GUID, which keeps bundles for the same uid apart.
            string zipFileName = MD5Utils.GetMD5(uid) + guid.Substring(0, 5) + ".zip";
            string logDirPath = ZLogUtils.LogFileDirectoryPath();
            string zipFilePath = Path.Combine(logDirPath, zipFileName);

            // Holding LogWriter's lock keeps appends out of the files while they are being zipped.
            lock (LogWriter.LockingTarget)
            {
                ZipUtils.CreateZipFile(existFilePathList, zipFilePath,
                   () =>
                   {
                       // Rows whose file exists move to state 1, and rows whose file is gone are
                       // deleted; modelList can still hold rows for files that were filtered out
                       // above.
                       foreach (LogDBModel model in modelList)
                       {
                           if (new FileInfo(Path.Combine(logDirPath, model.fileName)).Exists)
                           {
                               model.state = 1;
                               logProxy.UpdateItem(model);
                           }
                           else
                           {
                               logProxy.DeleteableItem(model);
                           }
                       }
                       FileInfo zipFileInfo = new FileInfo(zipFilePath);

                       LogFileDesc fileDesc = new LogFileDesc();
                       fileDesc.FileSize = zipFileInfo.Length;
                       fileDesc.FilePath = zipFilePath;
                       fileDesc.FileName = zipFileName;
                       fileDesc.FilePathList = existFilePathList;

                       // Writer is cast to LogWriter; LogUploadResult later deletes the bundled
                       // files or sets their rows to state 2 when the upload ends.
                       Context.Uploader.DoUpload(fileDesc, new LogUploadResult((LogWriter)Writer));
                   },
                   exception =>
                   {
                       // When zipping fails, no row has changed state and nothing is uploaded.
                       ZLogDebuger.WriteLine("LogWorker", "Zip failed!" + exception);
                       return;
                   }
                );
            }

        }
    }
}
