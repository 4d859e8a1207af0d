/*
 * Entry point for recording trace events. Trace builds a TraceMsg and logs it through ZLog under
 * TraceWorker's name. The first call also starts a repeating timer that asks ZLog to upload for
 * that worker. When TraceUseImmediate is set, the message is also queued in an in-memory list. A
 * second timer drains that list in encrypted batches posted straight to the upload host, and on
 * failure it re-logs the batch through ZLog. The immediate timer stops itself once the list is
 * empty and is recreated by the next TraceImmediately call.
 */
using System;
using System.Collections;
using System.Timers;
using Renveto.DataServices.Core;
using Renveto.DataServices.Core.Interfaces;
using Renveto.ZPVIP.Commons.TCLog;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    public static class ZPTrace
    {
        private const string Tag = "Trace";

        static Timer FileUploadTimer;

        public static void Trace(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null, string content = null)
        {
            if (Commons.ZLog.ZLogConfig.TraceUseImmediate)
            {
                // With immediate tracing on, the message goes out twice: once from the in-memory
                // queue and once through the logged route below.
                TraceImmediately(key, ex1, ex2, ex3, ex4, ex5, content);
            }
            TraceMsg msg = new TraceMsg.Builder(key).SetEx1(ex1).SetEx2(ex2).SetEx3(ex3).SetEx4(ex4).SetEx5(ex5).SetC(content).Build();
            ZLog.Log(ZLogPriority.INFO, ZLogLevel.TRACE, Tag, msg, typeof(TraceWorker).FullName);

            if (FileUploadTimer == null)
            {
                Log.Debug("ZPTrace: FileUploadTimer.Start");
                // Created on the first Trace call only; with AutoReset it fires every
                // TraceTimerInterval milliseconds, and nothing in this class stops it.
                FileUploadTimer = new Timer(ZLogGlobal.TraceTimerInterval);
                FileUploadTimer.AutoReset = true;
                FileUploadTimer.Elapsed += new ElapsedEventHandler(FileUploadTimer_Elapsed);
                FileUploadTimer.Start();
            }
        }
        static void FileUploadTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Log.Debug("ZPTrace: FileUploadTimer_Elapsed");
            // Only asks for an upload; whether rows are actually sent is decided by the worker's
            // uploader.
            ZLog.upload(typeof(TraceWorker).FullName, ZLogUploadType.UPLOAD);
        }

        static Timer ImmediateUploadTimer;
        static ArrayList ImmediateUploadList;
        static readonly object ImmediateUploadLock = new object();
        public static void TraceImmediately(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null, string content = null)
        {
            TraceMsg msg = new TraceMsg.Builder(key).SetEx1(ex1).SetEx2(ex2).SetEx3(ex3).SetEx4(ex4).SetEx5(ex5).SetC(content).Build();
            // The lock guards both the list and the timer field, which the Elapsed handler also
            // touches from a thread-pool thread.
            lock (ImmediateUploadLock)
            {
                if (ImmediateUploadList == null)
                {
                    ImmediateUploadList = new ArrayList();
                }
                ImmediateUploadList.Add(msg);
                if (ImmediateUploadTimer == null)
                {
                    ImmediateUploadTimer = new Timer(ZLogGlobal.TraceImmediateTimerInterval);
                    ImmediateUploadTimer.AutoReset = true;
                    ImmediateUploadTimer.Elapsed += new ElapsedEventHandler(ImmediateUploadTimer_Elapsed);
                    ImmediateUploadTimer.Start();
                }
            }

        }

        static void ImmediateUploadTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ArrayList tempList = new ArrayList();
            lock (ImmediateUploadLock)
            {
                // Caps a batch, e.g. 130 queued messages with a TraceImmediateMaxCount of 50 send
                // the first 50 and leave 80 for the next tick.
                if (ImmediateUploadList.Count > ZLogGlobal.TraceImmediateMaxCount)
                {
                    tempList.AddRange(ImmediateUploadList.GetRange(0, ZLogGlobal.TraceImmediateMaxCount));
                }
                else
                {
                    if (ImmediateUploadList.Count < 1)
                    {
                        // An empty list ends the timer: it is stopped, unhooked and nulled, so the
                        // next TraceImmediately call starts a new one.
                        ImmediateUploadTimer.Stop();
                        ImmediateUploadTimer.Elapsed -= new ElapsedEventHandler(ImmediateUploadTimer_Elapsed);
                        ImmediateUploadTimer = null;
                        return;
                    }
                    tempList.AddRange(ImmediateUploadList.GetRange(0, ImmediateUploadList.Count));
                }
            }
            // The string is built outside the lock so new messages can be queued while a batch is
            // prepared.
            string logStr = "";
            foreach (TraceMsg item in tempList)
            {
                logStr += item.ToStringMsg() + ",";
            }
            if (logStr.EndsWith(","))
            {
                logStr = logStr.Remove(logStr.Length - 1);
            }
            logStr = "[" + logStr + "]";
            lock (ImmediateUploadLock)
            {
                // New messages are only appended at the end, so the front still holds exactly the
                // messages copied into tempList and removing that many drops just them.
                ImmediateUploadList.RemoveRange(0, tempList.Count);
            }
            logStr = Renveto.ZPVIP.Utils.Encryption.AesEncrypt(logStr, ZLogGlobal.TraceAesKey);
            string uploadHost = Commons.ZLog.ZLogConfig.TraceUseDebugHost ? ZLogGlobal.TraceDebugUploadHost : ZLogGlobal.TraceReleaseUploadHost;
            string targetUID = Commons.Passport.UserManager.Passport.UID;
            string index = ZLogGlobal.Index;
            var task = new ServerApi.TraceRestTask("https://" + uploadHost + "/zenlelia/logger/api/post_log/common", "pc_clientlog.uploadstr", targetUID, index)
                .Param("index", index)
                .Param("logStr", logStr)
                .Param("targetUid", targetUID);
            task.OnSuccess(content =>
            {
                ZLogDebuger.WriteLine("ZPTrace", "Immediate Trace Upload Success", null);
                tempList.Clear();
            }).OnFail(ex =>
            {
                ZLogDebuger.WriteLine("ZPTrace", "Immediate Trace Upload OnFail:" + ex.Message, null);
                // Failed messages are not queued again in memory; they are re-logged under
                // TraceWorker, the same route Trace uses, so the timer-driven upload sends them
                // later.
                foreach (TraceMsg item in tempList)
                {
                    ZLog.Log(ZLogPriority.INFO, ZLogLevel.TRACE, Tag, item, typeof(TraceWorker).FullName);
                }

            })
            .Exec();
        }
    }
}
